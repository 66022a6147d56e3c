/*
 * Runtime values for one gun, filled by GunDataManager.GetGunData from the GunConfig at the same
 * index. Whether a gun was bought is read from PlayerPrefs, not from IsBuy.
 */
using UnityEngine;

public class GunData
{
    /// <summary>
    /// Id, Isget, ByWho, Level, Colour, the Level fields, IsBuy and BulletLeft are not set by
    /// GetGunData and stay 0 after InitGundata.
    /// </summary>
    public int Id;  //枪的标识
    public int Isget;
    public int ByWho;
	public string Name; //枪的名称
	public int Level; //枪的等级
	public int Type; //枪的类型
	public int Colour; //枪的颜色
	public int Damage; //枪的伤害
	public int Power; //枪的威力
	public int Ability; //枪的综合性能
	public float CRI; //枪的暴击率
    public float CRIDamageRate; //暴击伤害率
    public float CRIHeadRate; //爆头伤害率
	public float Penetration; //枪的穿透性
    public float Precise;   //枪的精度，影响子弹的扩散
    public int Size; //枪的弹匣大小
	public float Rate; //枪的射速
	public float Speed; //枪的子弹速度
	public float Force; //枪的子弹攻击力
	
	public int CRILevel;
	public int PenetrationLevel;
	public int PreciseLevel;
	public int SizeLevel;
	public int RateLevel;
	public int ForceLevel;
	public float SpeedLevel;

    public int UpgradeDiamond;  //升级所需的水晶
	public int UpgradeGold; //升级所需的金币
	public int BuyGold; //购买所需的金币
	public int BuyDiamond; //购买所需的水晶
    public int LevelLock;       //关卡解锁

	public int IsBuy; //枪是否已经购买
	public int BulletLeft; //剩余的子弹数量
}
