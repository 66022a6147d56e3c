using UnityEngine;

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
