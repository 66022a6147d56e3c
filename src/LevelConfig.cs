/*
 * Holds one level's settings as read from the bundled LevelConfig XML through XmlSerializer, so
 * field names are XML element names. The requirement fields hold RequirementData values and
 * LevelType holds a LevelType value, both stored as ints.
 */
using UnityEngine;
using System.Xml.Serialization;

public class LevelConfig {

    public int LevelId;
    public string LevelName;   
    public int LevelType;
    public int LevelChapter;
    public int LevelGold;       //过关奖励的金币
    public int LevelFightMoney; //过关奖励的战斗点数
    public float LevelExp;        //过关奖励的经验 
    public int RequirementOne;      // 每关的要求
    public int RequirementOneNum;
    public int RequirementTwo;  //通过第二关的要求
    public int RequirementTwoNum;
    public int GunId;         //奖励的枪支的ID
}
