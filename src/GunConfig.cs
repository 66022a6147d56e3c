/*
 * Holds one gun's settings as read from the bundled GunConfig XML through XmlSerializer, so each
 * public field name is the XML element it is filled from. GetGunData copies only part of it into
 * GunData; the max level, upgrade costs and the add fields are not copied there.
 */
using UnityEngine;
using System.Xml.Serialization;

public class GunConfig
{
    public int gunId;
    public string gunName;
    /// <summary>
    /// Copied into GunData.LevelLock.
    /// </summary>
    public int BuyLevelLock; //购买需求的关卡
    public int gunMaxLevel;

    public int gunType;
    public int gunDamage;
    public int gunPower;
    public int gunAbility;
    public float gunCRI;
    public float gunCRIDamageRate;
    public float gunCRIHeadRate;
    public float gunPenetration;
    public float gunPrecise;
    public float gunRate;
    public float gunSpeed;
    public int gunSize;
    public float gunForce;

    public int gunUpgradeGold;
    public int gunUpgradeDiamond;

    public int gunBuyGold;

    public int gunBuyDiamond;

    public int gunDamageadd;
    public int gunPoweradd;
    public int gunAbilityadd;
    public float gunCRIadd;
    public float gunPenetrationadd;
    public float gunPreciseadd;
    public float gunRateadd;
    public float gunSpeedadd;
    public int gunSizeadd;
    public float gunForceadd;
    public int gunUpgradeGoldadd;
    public int gunUpgradeDiamondadd;
}
