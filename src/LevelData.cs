/*
 * Runtime state for one level, built by GetLevelData from the LevelConfig at the same index.
 * StarNum and IsLock do not come from the config and start at 0, except level 0, which
 * InitLevelData opens with IsLock 1.
 */
using UnityEngine;

public class LevelData {

    /// <summary>
    /// Filled from LevelConfig.LevelId.
    /// </summary>
    public int Id;      //用来对应器材料GunId
    public string Name;   
    public int Type;
    public int Chapter;
    public int Gold;     //奖励的金币数目
    public int FightMoney; //过关奖励的战斗点数
    public float Exp;       //过关奖励的经验
    public int StarNum;     //获得几颗星
    public int IsLock;      //是否开启
    public int RequirementOne;      // 每关的要求
    public int RequirementOneNum;
    public int RequirementTwo;  //通过第二关的要求
    public int RequirementTwoNum;
    public int GunId;       //奖励的枪支的ID
    
}
