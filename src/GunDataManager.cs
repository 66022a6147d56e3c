/*
 * Loads gun and level settings from bundled XML, builds runtime arrays from them, and keeps gun
 * purchases in PlayerPrefs. Awake registers the static instance and deserializes both configs;
 * InitGundata and InitLevelData must come later, since they size their arrays from those configs.
 * InitGundata also fills the shop, so it needs UIManager.uiManager and one Shop_GunsObj entry per
 * gun, matched by index. GetInitGun marks the starting guns as bought and belongs before
 * InitGundata for the buttons to reflect it. The two serialize methods write one hand-filled entry
 * back over the XML files.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System.Text;


public class GunDataManager : MonoBehaviour {


    public GunData[] gunData;
    public GunConfig[] gunConfig;
    public static GunDataManager gunDataManager;

    /// <summary>
    /// 关卡
    /// </summary>
    public LevelConfig[] levelConfig;
    public LevelData[] levelData;

    public int GunNum;      //枪的数量
    public int LevelNum;    //关卡数量

    /// <summary>
    /// Runs the XML loads only; nothing here builds gunData or levelData.
    /// </summary>
    void Awake()
    {
        gunDataManager = this;
        InitGunConfig();
        InitLevelConfig();
    }

  

    /// <summary>
    /// 初始化枪的数据
    /// </summary>
    public void InitGundata()
    {
        // Rebuilt from scratch on each call, so earlier GunData objects are dropped.
        gunData = new GunData[gunConfig.Length];
        for (int i = 0; i < gunData.Length; i++)
        {
            gunData[i] = new GunData();
            // The GunData must exist before GetGunData writes into it, hence this order.
            GetGunData(i);
            UIManager.uiManager.ShopInterfaceOneGunObjGetData(i);//设置各个枪支的数据

            // Purchase state 0 shows the buy button and 1 the equip button; any other stored value
            // shows neither, and neither button is ever hidden here.
            if (GetGunDataIsBuy(i) == 0)
            {
                UIManager.uiManager.Shop_GunsObj[i].GetComponent<GunInfo>().BuyBtn.SetActive(true);
            }
            else if (GetGunDataIsBuy(i) == 1)
            {
                UIManager.uiManager.Shop_GunsObj[i].GetComponent<GunInfo>().EquipmentBtn.SetActive(true);
            }
            // gunData数据里面存储了所有枪的数据，用的时候从这里面取
        }
    }

    /// <summary>
    /// 辅助函数，解锁初始的枪
    /// </summary>
    public void GetInitGun()
    {
        // Repeat calls just write 1 again, so guns 0 and 2 end up owned either way.
        SaveGunDataIsBuy(0);
        SaveGunDataIsBuy(2);
    }



    public void InitGunConfig()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(GunConfig[]));
        // Fails with a NullReferenceException at textAsset.text if no GunConfig text asset is
        // found in Resources.
        TextAsset textAsset = Resources.Load("GunConfig") as TextAsset;
        byte[] bs = System.Text.Encoding.UTF8.GetBytes(textAsset.text);
        MemoryStream ms = new MemoryStream(bs);
        gunConfig = (GunConfig[])serializer.Deserialize(ms);
        ms.Close();
    }

    /// <summary>
    /// ////序列化参数，将数据存储为xml文件格式
    /// </summary>
    void Serialiaze()
    {
        // Only element 0 is filled; the other GunNum-1 entries stay null, and GunNum 0 throws
        // IndexOutOfRangeException.
        gunConfig = new GunConfig[GunNum];
        gunConfig[0] = new GunConfig();
        gunConfig[0].gunId = 0;
        gunConfig[0].gunName = "AK47";
        gunConfig[0].BuyLevelLock = 0;
        gunConfig[0].gunType = (int)GunType.rifle;
        gunConfig[0].gunDamage = 1;
        gunConfig[0].gunPower =  1;
        gunConfig[0].gunAbility = 1;
        gunConfig[0].gunCRI = 0.01f;
        gunConfig[0].gunCRIDamageRate = 0.1f;
        gunConfig[0].gunCRIHeadRate = 0.2f;
        gunConfig[0].gunPenetration = 0.01f;
        gunConfig[0].gunPrecise = 0.01f;
        gunConfig[0].gunRate = 0.0f;
        gunConfig[0].gunSpeed = 0.0f;
        gunConfig[0].gunSize = 0;
        gunConfig[0].gunForce = 0.0f;
        gunConfig[0].gunBuyGold = 100;
        gunConfig[0].gunBuyDiamond = 10;

        XmlSerializer serializer = new XmlSerializer(typeof(GunConfig[]));
        // FileMode.Create overwrites the whole file under the project's Resources folder,
        // replacing every gun entry with this one.
        Stream s = new FileStream(Application.dataPath + "/Resources/GunConfig.xml", FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
        serializer.Serialize(s, gunConfig);
        s.Close();

    }


    /// <summary>
    /// 获得枪的数据
    /// </summary>
    /// <param name="gunId"></param>
	public void GetGunData(int gunId)
	{
		gunData[gunId].Name = gunConfig[gunId].gunName;
        gunData[gunId].LevelLock = gunConfig[gunId].BuyLevelLock;
		gunData[gunId].Damage = gunConfig[gunId].gunDamage;
		gunData[gunId].Size = gunConfig[gunId].gunSize;
		gunData[gunId].Rate = gunConfig[gunId].gunRate;
		gunData[gunId].Speed = gunConfig[gunId].gunSpeed;
		gunData[gunId].Force = gunConfig[gunId].gunForce;
        gunData[gunId].Precise = gunConfig[gunId].gunPrecise;
        gunData[gunId].CRI = gunConfig[gunId].gunCRI;
        gunData[gunId].CRIDamageRate = gunConfig[gunId].gunCRIDamageRate;
        gunData[gunId].CRIHeadRate = gunConfig[gunId].gunCRIHeadRate;
        gunData[gunId].Penetration = gunConfig[gunId].gunPenetration;
		gunData[gunId].Type = gunConfig[gunId].gunType;
		gunData[gunId].Power = gunConfig[gunId].gunPower;
		gunData[gunId].Ability = gunConfig[gunId].gunAbility;
        gunData[gunId].BuyGold = gunConfig[gunId].gunBuyGold;
        gunData[gunId].BuyDiamond = gunConfig[gunId].gunBuyDiamond; 
	}

    public void SaveGunDataIsBuy(int gunId)
    {
        // Key is the id followed by GunIsBuy, e.g. gun 2 uses 2GunIsBuy; only 1 is ever written
        // here.
        PlayerPrefs.SetInt(gunId + "GunIsBuy", 1);
    }
    public int GetGunDataIsBuy(int gunId)
    {
        // Missing keys read as 0, so a gun never saved counts as not bought.
        return PlayerPrefs.GetInt(gunId + "GunIsBuy",0);
    }
    

    /// <summary>
    /// 存储并序列化每个关卡的数据
    /// </summary>
    public void SerialiazeLevel()
    {
        // Same pattern as the gun file: one entry filled, the rest of LevelNum left null, the file
        // overwritten.
        levelConfig = new LevelConfig[LevelNum];
        levelConfig[0] = new LevelConfig();
        levelConfig[0].LevelId = 0;
        levelConfig[0].LevelName = "KillAll";
        levelConfig[0].LevelType = (int)LevelType.Gold;
        levelConfig[0].LevelChapter = 0;
        levelConfig[0].LevelGold = 0;
        levelConfig[0].LevelFightMoney = 0;
        levelConfig[0].LevelExp = 0;
        // Enum values are stored as plain ints so the XML holds numbers.
        levelConfig[0].RequirementOne =(int)RequirementData.ReleaseGrenade;
        levelConfig[0].RequirementOneNum = 0;
        levelConfig[0].RequirementTwo = (int)RequirementData.KillAll;
        levelConfig[0].RequirementTwoNum = 0;


        XmlSerializer serializer = new XmlSerializer(typeof(LevelConfig[]));
        Stream s = new FileStream(Application.dataPath + "/Resources/LevelConfig.xml", FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
        serializer.Serialize(s, levelConfig);
        s.Close();


    }

    /// <summary>
    /// 获得关卡的数据，并且反序列化
    /// </summary>
    public void InitLevelConfig()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(LevelConfig[]));
        // Same loading path and UTF-8 conversion as InitGunConfig, with the same failure if the
        // asset is missing.
        TextAsset textAsset = Resources.Load("LevelConfig") as TextAsset;
        byte[] bs = System.Text.Encoding.UTF8.GetBytes(textAsset.text);
        MemoryStream ms = new MemoryStream(bs);
        levelConfig = (LevelConfig[])serializer.Deserialize(ms);
        ms.Close();
    }
        

    public void InitLevelData()
    {
        // Every call rebuilds all levels with StarNum and IsLock at 0, since no saved progress is
        // read here.
        levelData = new LevelData[levelConfig.Length];
        for(int i = 0; i < levelConfig.Length; i++)
        {
            levelData[i] = new LevelData();
            GetLevelData(i);
            
        }
        // Only the first level starts open; an empty config throws IndexOutOfRangeException here.
        levelData[0].IsLock = 1;
    }

    public void GetLevelData(int levelId)
    {
        levelData[levelId].Id = levelConfig[levelId].LevelId;
        levelData[levelId].Name = levelConfig[levelId].LevelName;
        levelData[levelId].Type = levelConfig[levelId].LevelType;
        levelData[levelId].Chapter = levelConfig[levelId].LevelChapter;
        levelData[levelId].Gold = levelConfig[levelId].LevelGold;
        levelData[levelId].FightMoney = levelConfig[levelId].LevelFightMoney;
        levelData[levelId].Exp = levelConfig[levelId].LevelExp;
        // Star count and lock state are not in the config and are reset on every copy.
        levelData[levelId].StarNum =0;
        levelData[levelId].IsLock = 0;
        levelData[levelId].RequirementOne = levelConfig[levelId].RequirementOne;
        levelData[levelId].RequirementOneNum = levelConfig[levelId].RequirementOneNum;
        levelData[levelId].RequirementTwo = levelConfig[levelId].RequirementTwo;
        levelData[levelId].RequirementTwoNum = levelConfig[levelId].RequirementTwoNum;
        levelData[levelId].GunId = levelConfig[levelId].GunId;
    }
}
