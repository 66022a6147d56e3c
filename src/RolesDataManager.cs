/*
 * Loads the role, mercenary and equipment configuration arrays from XML text assets in Resources
 * when the component wakes, and later builds matching runtime stat arrays from them on request.
 * Role and equipment stats are copied straight from config. Mercenary stats add per-level growth
 * based on a level kept in PlayerPrefs, and mercenary guns are filled from GunDataManager's gun
 * config. Buy, lock and level flags live in PlayerPrefs under keys built from the id. Equipment
 * bonuses are added to or removed from a role's runtime stats on demand, and the mercenary and
 * equipment builders also update UIManager's shop objects.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Text;

/// <summary>
/// Fixed per-role stats as stored in the XML; GetRolesData copies them into RolesData entries.
/// </summary>
public class RolesConfig
{
	public int rolesId;
	public string rolesName;
	public int MaxLevel;
	public int Damage;
	public int Ability;
	public int rolesBlood;
	public float rolesDefense;
	public int BuyGold;
	public int BuyDiamond;
	public float Speed;
	public int PropsPower;
}

/// <summary>
/// Runtime role stats. Entries in rolesData also build up equipment bonuses through
/// rolesGetEquipment.
/// </summary>
public class RolesData
{
	public int Id;
	public string rolesName;
	public int Level;
	public int Damage;
	public int Ability;
	public int rolesBlood;
	public float rolesDefense;
	public int BuyGold;
	public int BuyDiamond;
	public float Speed;
	public int PropsPower;
	public int IsBuy;
	public int IsLock;
}

/// <summary>
/// Mercenary stats at level 1, plus the increments in the fields ending in Add that
/// GetMercenaryData applies for each level above 1.
/// </summary>
public class MercenaryConfig
{
	public int Id;
	public string Name;
	public int Type;
	public int GunId;
	public int MaxLevel;
	public int Blood;
	public float Defense;
	public int Damage;
	public float Speed;
	public int Ability;
	public int BuyGlod;
	public int BuyDiamond;
	public int UpgradeGold;
	public int UpgradeDiamond;
	public int BloodAdd;
	public float DefenseAdd;
	public int DamageAdd;
	public float SpeedAdd;
	public int AbilityAdd;
	public int UpgradeGoldAdd;
	public int UpgradeDiaondAdd;
}

/// <summary>
/// Runtime mercenary record. MercenaryGun is created along with the record, so its fields can be
/// assigned without allocating it first.
/// </summary>
public class MercenaryData
{
	public int Id;
	public string Name;
	public int Type;
	public int GunId;
	public int Level;
	public int Blood;
	public float Defence;
	public int Damage;
	public float Speed;
	public int Ability;
	public int BuyGold;
	public int BuyDiamond;
	public int UpgradeGold;
	public int UpgradeDiamond;
	public int IsLock;
	public int IsBuy;
	public GunData MercenaryGun=new GunData();
}

/// <summary>
/// The stat bonuses an equipment item gives a role, plus its prices; GetEquipmentData copies these
/// into EquipmentData.
/// </summary>
public class EquipmentConfig
{
	public int Id;
	public int Part;
	public int Blood;
	public float Defense;
	public float Speed;
	public int PropsPower;
	public int Damage;
	public int Ability;
	public int BuyGold;
	public int BuyDiamond;
}

public class EquipmentData
{
	public int Part;
	public int Blood;
	public float Defense;
	public float Speed;
	public int PropsPower;
	public int Damage;
	public int Ability;
	public int IsLock;
	public int IsBuy;
	public int BuyGold;
	public int BuyDiamond;
}

//角色配置数据管理
public class RolesDataManager : MonoBehaviour
{
    /// <summary>
    /// Assigned on every Awake, so the instance that woke most recently is the one other code
    /// reaches.
    /// </summary>
    public static RolesDataManager rolesDataManager;
    public RolesConfig[] rolesConfig;
    public RolesData[] rolesData;
    public MercenaryConfig[] mercenaryConfig;
    public MercenaryData[] mercenaryData;
    public EquipmentConfig[] equipmentConfig;
    public EquipmentData[] equipmentData;

    /// <summary>
    /// These counts only size the arrays in the Serialize methods; loading uses however many
    /// entries the XML holds.
    /// </summary>
    public int RolesNum; //角色总数
    public int MercenaryNum; //雇佣兵总数
    public int EquipmentNum; //装备总数

    /// <summary>
    /// Config is loaded here so that the Init data methods, which index the config arrays, have
    /// data once this object has woken.
    /// </summary>
    void Awake()
    {
        rolesDataManager = this;

        InitRolesConfig();
        InitMercenaryConfig();
        InitEquipmentConfig();
    }

    //序列化角色配置文件
    void SerializeRolesConfig()
    {
        // Creates RolesNum entries but fills only index 0 with sample values, so RolesNum must be
        // at least 1. XmlSerializer then writes the array to Resources/RolesConfig.xml under
        // Application.dataPath, and FileMode.Create replaces any existing file.
        rolesConfig = new RolesConfig[RolesNum];
        rolesConfig[0] = new RolesConfig();
        rolesConfig[0].rolesId = 0;
        rolesConfig[0].rolesName = "Neo";
        rolesConfig[0].MaxLevel = 10;
        rolesConfig[0].Damage = 300;
        rolesConfig[0].Ability = 10;
        rolesConfig[0].rolesBlood = 100;
        rolesConfig[0].rolesDefense = 10.5f;
        rolesConfig[0].BuyGold = 1000;
        rolesConfig[0].BuyDiamond = 500;
        rolesConfig[0].Speed = 0.5f;
        rolesConfig[0].PropsPower = 100;
 
        XmlSerializer xml = new XmlSerializer(typeof(RolesConfig[]));
        Stream fs = new FileStream(Application.dataPath + "/Resources/RolesConfig.xml",FileMode.Create,FileAccess.ReadWrite,FileShare.ReadWrite);
        xml.Serialize(fs, rolesConfig);
        fs.Close();
    }

    //读取角色配置文件
    public void InitRolesConfig()
    {
        XmlSerializer xml = new XmlSerializer(typeof(RolesConfig[]));
        // Loads the asset by name without extension. If the asset is missing, the cast gives null
        // and reading text throws. The text is turned into UTF-8 bytes so XmlSerializer can read
        // it from a stream.
        TextAsset XmlFile = Resources.Load("RolesConfig") as TextAsset;
        byte[] bytes = Encoding.UTF8.GetBytes(XmlFile.text);
        MemoryStream file = new MemoryStream(bytes);
        rolesConfig = (RolesConfig[])xml.Deserialize(file);
        file.Close();
    }

    //序列化雇佣兵配置文件
    void SerializeMercenaryConfig()
    {
        // Same pattern as the role version: MercenaryNum entries with only index 0 filled, written
        // over MercenaryConfig.xml.
        mercenaryConfig = new MercenaryConfig[MercenaryNum];
        mercenaryConfig[0] = new MercenaryConfig();
        mercenaryConfig[0].Id = 0;
        mercenaryConfig[0].Name = "Zero";
        mercenaryConfig[0].Type = 0;
        mercenaryConfig[0].GunId = 0;
        mercenaryConfig[0].MaxLevel = 100;
        mercenaryConfig[0].Blood = 100;
        mercenaryConfig[0].Defense = 100;
        mercenaryConfig[0].Damage = 100;
        mercenaryConfig[0].Speed = 50;
        mercenaryConfig[0].Ability = 500;
        mercenaryConfig[0].BuyGlod = 10000;
        mercenaryConfig[0].BuyDiamond = 500;
        mercenaryConfig[0].UpgradeGold = 100;
        mercenaryConfig[0].UpgradeDiamond = 20;
        mercenaryConfig[0].BloodAdd = 20;
        mercenaryConfig[0].DefenseAdd = 20;
        mercenaryConfig[0].DamageAdd = 20;
        mercenaryConfig[0].SpeedAdd = 10;
        mercenaryConfig[0].AbilityAdd = 100;
        mercenaryConfig[0].UpgradeGoldAdd = 100;
        mercenaryConfig[0].UpgradeDiaondAdd = 10;

        XmlSerializer xml = new XmlSerializer(typeof(MercenaryConfig[]));
        Stream fs = new FileStream(Application.dataPath + "/Resources/MercenaryConfig.xml", FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
        xml.Serialize(fs, mercenaryConfig);
        fs.Close();
    }

    //读取雇佣兵配置文件
    public void InitMercenaryConfig()
    {
        XmlSerializer xml = new XmlSerializer(typeof(MercenaryConfig[]));
        TextAsset XmlFile = Resources.Load("MercenaryConfig") as TextAsset;
        byte[] bytes = Encoding.UTF8.GetBytes(XmlFile.text);
        MemoryStream file = new MemoryStream(bytes);
        mercenaryConfig = (MercenaryConfig[])xml.Deserialize(file);
        file.Close();
    }

    //序列化装备配置文件
    void SerializeEquipmentConfig()
    {
        // Same pattern again: EquipmentNum entries with only index 0 filled, written over
        // EquipmentConfig.xml.
        equipmentConfig = new EquipmentConfig[EquipmentNum];
        equipmentConfig[0] = new EquipmentConfig();
        equipmentConfig[0].Id = 0;
        equipmentConfig[0].Part = 0;
        equipmentConfig[0].Blood = 100;
        equipmentConfig[0].Defense = 10.5f;
        equipmentConfig[0].Speed = 0.1f;
        equipmentConfig[0].PropsPower = 100;
        equipmentConfig[0].Damage = 100;
        equipmentConfig[0].Ability = 300;
        equipmentConfig[0].BuyGold = 100;
        equipmentConfig[0].BuyDiamond = 10;

        XmlSerializer xml = new XmlSerializer(typeof(EquipmentConfig[]));
        Stream fs = new FileStream(Application.dataPath + "/Resources/EquipmentConfig.xml", FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
        xml.Serialize(fs, equipmentConfig);
        fs.Close();
    }

    //读取装备配置文件
    public void InitEquipmentConfig()
    {
        XmlSerializer xml = new XmlSerializer(typeof(EquipmentConfig[]));
        TextAsset XmlFile = Resources.Load("EquipmentConfig") as TextAsset;
        byte[] bytes = Encoding.UTF8.GetBytes(XmlFile.text);
        MemoryStream file = new MemoryStream(bytes);
        equipmentConfig = (EquipmentConfig[])xml.Deserialize(file);
        file.Close();
    }

    //初始化角色属性
    public void InitRolesData()
    {
        // Creates one runtime entry per loaded role config and fills each with GetRolesData.
        // Rebuilding makes new objects, so bonuses added earlier by rolesGetEquipment are dropped.
        rolesData = new RolesData[rolesConfig.Length];
        for (int i = 0; i < rolesData.Length; i++)
        {
            rolesData[i] = new RolesData();
            GetRolesData(i);
        }
    }

    //保存角色是否购买
    public void SaveRolesIsBuy(int rolesId)
    {
         // Writes 1 under a key such as NO.3RolesIsBuy for role 3; GetRolesIsBuy returns 0 when
         // that key was never set.
         PlayerPrefs.SetInt("NO." + rolesId.ToString() + "RolesIsBuy", 1); //0表示未购买
    }

    //获取角色购买状态
    public int GetRolesIsBuy(int rolesId)
    {
        return PlayerPrefs.GetInt("NO." + rolesId.ToString() + "RolesIsBuy", 0);
    }    

    //是否锁定角色
    public void SaveRolesIsLock(int rolesId)
    {
        // The lock flag uses the key No.<id>RolesIsLock and the same 1 or unset-means-0 rule.
        PlayerPrefs.SetInt("No." + rolesId.ToString() + "RolesIsLock", 1);
    }

    //获取角色锁定状态
    public int GetRolesIsLock(int rolesId)
    {
        return PlayerPrefs.GetInt("No." + rolesId.ToString() + "RolesIsLock", 0);
    }

    //获取角色属性
    public void GetRolesData(int rolesId)
    {
        // Copies config into the existing entry at the same index, so InitRolesData must allocate
        // rolesData first. Level, IsBuy and IsLock are not set here and stay 0.
        rolesData[rolesId].Id = rolesConfig[rolesId].rolesId;
        rolesData[rolesId].rolesName = rolesConfig[rolesId].rolesName;
        rolesData[rolesId].rolesBlood = rolesConfig[rolesId].rolesBlood;
        rolesData[rolesId].rolesDefense = rolesConfig[rolesId].rolesDefense;
        rolesData[rolesId].Damage = rolesConfig[rolesId].Damage;
        rolesData[rolesId].Speed = rolesConfig[rolesId].Speed;
        rolesData[rolesId].PropsPower = rolesConfig[rolesId].PropsPower;
        rolesData[rolesId].BuyGold = rolesConfig[rolesId].BuyGold;
        rolesData[rolesId].BuyDiamond = rolesConfig[rolesId].BuyDiamond;
        rolesData[rolesId].Ability = rolesConfig[rolesId].Ability;
    }

    //初始化雇佣兵属性
    public void InitMercenaryData()
    {
        // For each mercenary, fills the entry, then calls UIManager's shop setup for it, then
        // shows the buy button if the stored flag is 0 or the equip button if it is 1. Any other
        // stored value shows neither button.
        mercenaryData = new MercenaryData[mercenaryConfig.Length];
        for (int i = 0; i < mercenaryData.Length; i++)
        {
            mercenaryData[i] = new MercenaryData();
            GetMercenaryData(i);
            UIManager.uiManager.ShopInterfaceOneMercenaryGetData(i);
            if (GetMercenaryIsBuy(i)==0)
            {
                UIManager.uiManager.Shop_Mercenary_MercenaryObj[i].GetComponent<ThingsInfo>().BuyBtn.SetActive(true);
            }
            else if (GetMercenaryIsBuy(i) == 1)
            {
                UIManager.uiManager.Shop_Mercenary_MercenaryObj[i].GetComponent<ThingsInfo>().EquipmentBtn.SetActive(true);
            }
        }
    }

    //获取雇佣兵属性
    public void GetMercenaryData(int Id)
    {
        mercenaryData[Id].Id = mercenaryConfig[Id].Id;
        // Level defaults to 1 when none was saved, which makes every growth term below zero and
        // leaves the base stats.
        mercenaryData[Id].Level = GetMercenatyLevelData(Id);
        mercenaryData[Id].Name = mercenaryConfig[Id].Name;
        mercenaryData[Id].Type = mercenaryConfig[Id].Type;
        mercenaryData[Id].GunId = mercenaryConfig[Id].GunId;
        // Each stat grows linearly with level: Blood 100 with BloodAdd 20 at level 4 gives 100 + 3
        // * 20 = 160. The same rule applies to upgrade prices.
        mercenaryData[Id].Blood = mercenaryConfig[Id].Blood
            + (mercenaryData[Id].Level - 1) * mercenaryConfig[Id].BloodAdd;
        mercenaryData[Id].Defence = mercenaryConfig[Id].Defense + 
             (mercenaryData[Id].Level - 1) * mercenaryConfig[Id].DefenseAdd; ;
        mercenaryData[Id].Damage = mercenaryConfig[Id].Damage +
             (mercenaryData[Id].Level - 1) * mercenaryConfig[Id].DamageAdd;
        mercenaryData[Id].Speed = mercenaryConfig[Id].Speed + 
             (mercenaryData[Id].Level - 1) * mercenaryConfig[Id].SpeedAdd;
        mercenaryData[Id].Ability = mercenaryConfig[Id].Ability + 
            (mercenaryData[Id].Level - 1) * mercenaryConfig[Id].AbilityAdd;
        mercenaryData[Id].UpgradeGold = mercenaryConfig[Id].UpgradeGold + 
             (mercenaryData[Id].Level - 1) * mercenaryConfig[Id].UpgradeGoldAdd;
        mercenaryData[Id].UpgradeDiamond = mercenaryConfig[Id].UpgradeDiamond + 
             (mercenaryData[Id].Level - 1) * mercenaryConfig[Id].UpgradeDiaondAdd;
        mercenaryData[Id].BuyGold = mercenaryConfig[Id].BuyGlod;
        mercenaryData[Id].BuyDiamond = mercenaryConfig[Id].BuyDiamond;
        // Gun stats come from GunDataManager's gun config at the mercenary's GunId, so that config
        // must be loaded before this runs.
        mercenaryData[Id].MercenaryGun.Name = GunDataManager.gunDataManager.gunConfig[mercenaryData[Id].GunId].gunName;
        mercenaryData[Id].MercenaryGun.Type = GunDataManager.gunDataManager.gunConfig[mercenaryData[Id].GunId].gunType;
        mercenaryData[Id].MercenaryGun.Damage = GunDataManager.gunDataManager.gunConfig[mercenaryData[Id].GunId].gunDamage;
        mercenaryData[Id].MercenaryGun.Power = GunDataManager.gunDataManager.gunConfig[mercenaryData[Id].GunId].gunPower;
        mercenaryData[Id].MercenaryGun.Ability = GunDataManager.gunDataManager.gunConfig[mercenaryData[Id].GunId].gunAbility;
        mercenaryData[Id].MercenaryGun.CRI = GunDataManager.gunDataManager.gunConfig[mercenaryData[Id].GunId].gunCRI;
        mercenaryData[Id].MercenaryGun.Penetration = GunDataManager.gunDataManager.gunConfig[mercenaryData[Id].GunId].gunPenetration;
        mercenaryData[Id].MercenaryGun.Precise = GunDataManager.gunDataManager.gunConfig[mercenaryData[Id].GunId].gunPrecise;
        mercenaryData[Id].MercenaryGun.Size = GunDataManager.gunDataManager.gunConfig[mercenaryData[Id].GunId].gunSize;
        mercenaryData[Id].MercenaryGun.Rate = GunDataManager.gunDataManager.gunConfig[mercenaryData[Id].GunId].gunRate;
        mercenaryData[Id].MercenaryGun.Speed = GunDataManager.gunDataManager.gunConfig[mercenaryData[Id].GunId].gunSpeed;
        mercenaryData[Id].MercenaryGun.Force = GunDataManager.gunDataManager.gunConfig[mercenaryData[Id].GunId].gunForce;
    }

    //获取雇佣兵的等级数据
    public int GetMercenatyLevelData(int Id)
    {
        // The key is Mercenary<id>Level; an unsaved mercenary reads as level 1.
        return PlayerPrefs.GetInt("Mercenary" + Id.ToString() + "Level", 1);
    }

    //保存雇佣兵的等级数据
    public void SaveMercenaryLevelData(int Id,int level)
    {
         PlayerPrefs.SetInt("Mercenary" + Id.ToString() + "Level", level);
    }

    //保存雇佣兵是否购买
    public void SaveMercenaryIsBuy(int Id)
    {
        PlayerPrefs.SetInt("Mercenary" + Id.ToString() + "IsBuy", 1);
    }

    //获取雇佣兵购买状态
    public int GetMercenaryIsBuy(int Id)
    {
        return PlayerPrefs.GetInt("Mercenary" + Id.ToString() + "IsBuy", 0);
    }

    //保存雇佣兵是否锁定
    public void SaveMercenaryIsLock(int Id)
    {
        PlayerPrefs.SetInt("Mercenary" + Id.ToString() + "IsLock", 1);
    }

    //获取雇佣兵锁定状态
    public int GetMercenaryIsLock(int Id)
    {
        return PlayerPrefs.GetInt("Mercenary" + Id.ToString() + "IsLock", 0);
    }

    //初始化装备属性
    public void InitEquipmentData()
    {
        // Same flow as InitMercenaryData, using the Equipment<id>IsBuy flag to choose between the
        // buy button and the equip button.
        equipmentData = new EquipmentData[equipmentConfig.Length];
        for (int i = 0; i < equipmentData.Length; i++)
        {
            equipmentData[i] = new EquipmentData();
            GetEquipmentData(i);
            UIManager.uiManager.ShopInterfaceOneEquipmentGetData(i);
            if (GetEquipmentIsBuy(i) == 0)
            {
                UIManager.uiManager.Shop_Prop_EquipmentObj[i].GetComponent<ThingsInfo>().BuyBtn.SetActive(true);
            }
            else if (GetEquipmentIsBuy(i) == 1)
            {
                UIManager.uiManager.Shop_Prop_EquipmentObj[i].GetComponent<ThingsInfo>().EquipmentBtn.SetActive(true);
            }

        }
    }

    //获取装备属性
    public void GetEquipmentData(int Id)
    {
        equipmentData[Id].Part = equipmentConfig[Id].Part;
        equipmentData[Id].Blood = equipmentConfig[Id].Blood;
        equipmentData[Id].Defense = equipmentConfig[Id].Defense;
        equipmentData[Id].Speed = equipmentConfig[Id].Speed;
        equipmentData[Id].PropsPower = equipmentConfig[Id].PropsPower;
        equipmentData[Id].Damage = equipmentConfig[Id].Damage;
        equipmentData[Id].Ability = equipmentConfig[Id].Ability;
        equipmentData[Id].BuyGold = equipmentConfig[Id].BuyGold;
        equipmentData[Id].BuyDiamond = equipmentConfig[Id].BuyDiamond;
    }
    
    //保存当前装备的装备
    public void SaveCurEquiomentId(int Id)
    {
        PlayerPrefs.SetInt("CurEquipmentId", Id);
    }

    //获取当前装备的装备Id
    public int GetCurEquipentId()
    {
        // Returns 0 when no equipment id was saved, and 0 is also a valid id.
        return PlayerPrefs.GetInt("CurEquipmentId", 0);
    }

    //保存装备是否购买
    public void SaveEquipmentIsBuy(int Id)
    {
        PlayerPrefs.SetInt("Equipment" + Id.ToString() + "IsBuy", 1);
    }

    //获取装备购买状态
    public int GetEquipmentIsBuy(int Id)
    {
        return PlayerPrefs.GetInt("Equipment" + Id.ToString() + "IsBuy", 0);
    }

    //保存装备是否锁定
    public void SaveEquipmentIsLock(int Id)
    {
        PlayerPrefs.SetInt("Equipment" + Id.ToString() + "IsLock", 1);
    }

    //获取装备锁定状态
    public int GetEquipmentIsLock(int Id)
    {
        return PlayerPrefs.GetInt("Equipment" + Id.ToString() + "IsLock", 0);
    }

    //角色获得装备后的属性变化
    public void rolesGetEquipment(int rolesId, int equipmentId)
    {
        //属性加成
        rolesData[rolesId].rolesBlood += equipmentData[equipmentId].Blood;
        // Adds each of the item's bonuses to the role's runtime stats. Nothing records that the
        // item was applied, so applying it twice counts it twice. rolesData and equipmentData must
        // both be built before this runs.
        rolesData[rolesId].rolesDefense += equipmentData[equipmentId].Defense;
        rolesData[rolesId].Damage += equipmentData[equipmentId].Damage;
        rolesData[rolesId].Ability += equipmentData[equipmentId].Ability;
        rolesData[rolesId].Speed += equipmentData[equipmentId].Speed;
        rolesData[rolesId].PropsPower += equipmentData[equipmentId].PropsPower;
    }

    //角色脱掉装备后的属性变化
    public void rolesTakeOffEquipment(int rolesId, int equipmentId)
    {
        // Subtracts the same amounts rolesGetEquipment adds, so the stats return to their earlier
        // values only if this item was added once before.
        rolesData[rolesId].rolesBlood -= equipmentData[equipmentId].Blood;
        rolesData[rolesId].rolesDefense -= equipmentData[equipmentId].Defense;
        rolesData[rolesId].Damage -= equipmentData[equipmentId].Damage;
        rolesData[rolesId].Ability -= equipmentData[equipmentId].Ability;
        rolesData[rolesId].Speed -= equipmentData[equipmentId].Speed;
        rolesData[rolesId].PropsPower -= equipmentData[equipmentId].PropsPower;
    }
}
