/*
 * Keeps the player's progress in one object that survives scene loads, and turns the stored ids
 * into stat records using the tables in RolesDataManager and GunDataManager. Player fields go to
 * CurPlayerData.dat and level stars and lock flags go to LevelData.dat as raw binary, so each read
 * method must take fields in exactly the order its save method writes them. InitPlayerData and
 * InitPlayerLevelData load those files and then push the values into UIManager widgets, so the
 * data managers and UIManager must already be set up. SetVolumAndSensitive, SetSupplyNum and a
 * successful BuyFuhuo save the player file at once, while PassLevel only records the result in
 * memory.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
public class PlayerState : MonoBehaviour {
	/// <summary>
	/// Set by the first instance's Awake; other code reaches the live player state through this
	/// field.
	/// </summary>
	public static PlayerState playerState;
	public RolesData m_rolesData=new RolesData();
	/// <summary>
	/// Slot 0 holds the main gun and slot 1 the second gun. The objects are created in Start, so
	/// GetRolesGun needs Start to have run first.
	/// </summary>
	public GunData[] m_gunData=new GunData[2];
	public MercenaryData[] m_mercenaryData;
	public int RolesId;
	public int MainGunId;
	/// <summary>
	/// A new save file stores this default of 2 when CurDataGet finds the file empty.
	/// </summary>
	public int SecondGunId=2;

	public int Fight_BombNum=0;
	public int Fight_RocketNum=0;
	public int Fight_ConcentrateNum=0;
	public int Fight_MedicineNum=0;
	public int Fight_AirsuppotNum=0;

	public int BombNum=0;
	public int RocketNum=0;
	public int MedicineNum=0;
	public int GoldNum=0;
	public int FightMoneyNum=0;
	/// <summary>
	/// Count of ids in MercenaryIdArray that are saved and loaded. The save loop indexes the list
	/// with it, so it must not be larger than the list's count.
	/// </summary>
	public int MercenaryNum=0;
	public List<int> MercenaryIdArray=new List<int>();
	/// <summary>
	/// Four equipment ids. InitPlayerData skips any entry of -1 when it sets shop buttons and
	/// applies role bonuses.
	/// </summary>
	public int[] EquipmentsId=new int[4];
	public int MilitaryRankId;
	public float Exp=0f;
	public int CurLevelID;
	public bool Is_PassLevel;
	public int StarNum;
	public int curChapterId;
	public int FreshGuidId;

	public float Volume=0.5f;
	public float Sensitive=0.5f;

	public bool Is_RecommendGun;
	public bool Is_Once;

	void Awake(){
		// The first instance becomes the singleton and stays alive across scene loads. Any later
		// copy destroys its own GameObject, so only one player state exists.
		if (playerState == null) {
			DontDestroyOnLoad (gameObject);
			playerState = this;
		} else if (playerState != this) {
			Destroy (gameObject);
		}
	}

	void Start () {
		m_gunData [0] = new GunData ();
		m_gunData [1] = new GunData ();
	}

	/// <summary>
	/// Builds a new array with one entry per owned mercenary id and copies stats and gun stats from
	/// RolesDataManager.mercenaryData, which InitMercenaryData must already have filled. Each call
	/// allocates new objects, so arrays returned earlier are not updated. An empty id list gives an
	/// empty array.
	/// </summary>
	public MercenaryData[] GetMercenary()
	{
		m_mercenaryData = new MercenaryData[MercenaryIdArray.Count];
		for(int i=0;i<MercenaryIdArray.Count;i++)
		{
			m_mercenaryData [i] = new MercenaryData ();
			m_mercenaryData [i].Id = RolesDataManager.rolesDataManager.mercenaryData [MercenaryIdArray [i]].Id;
			m_mercenaryData [i].Name = RolesDataManager.rolesDataManager.mercenaryData [MercenaryIdArray [i]].Name;
			m_mercenaryData [i].Type = RolesDataManager.rolesDataManager.mercenaryData [MercenaryIdArray [i]].Type;
			m_mercenaryData [i].GunId = RolesDataManager.rolesDataManager.mercenaryData [MercenaryIdArray [i]].GunId;
			m_mercenaryData [i].Blood = RolesDataManager.rolesDataManager.mercenaryData [MercenaryIdArray [i]].Blood;
			m_mercenaryData [i].Defence = RolesDataManager.rolesDataManager.mercenaryData [MercenaryIdArray [i]].Defence;
			m_mercenaryData [i].Speed = RolesDataManager.rolesDataManager.mercenaryData [MercenaryIdArray [i]].Speed;
			m_mercenaryData [i].Ability = RolesDataManager.rolesDataManager.mercenaryData [MercenaryIdArray [i]].Ability;
			m_mercenaryData [i].Damage = RolesDataManager.rolesDataManager.mercenaryData [MercenaryIdArray [i]].Damage;
			// MercenaryGun is created by MercenaryData's field initializer, so its members can be
			// assigned directly.
			m_mercenaryData [i].MercenaryGun.Name = RolesDataManager.rolesDataManager.mercenaryData [MercenaryIdArray [i]].MercenaryGun.Name;
			m_mercenaryData [i].MercenaryGun.Type = RolesDataManager.rolesDataManager.mercenaryData [MercenaryIdArray [i]].MercenaryGun.Type;
			m_mercenaryData [i].MercenaryGun.Damage = RolesDataManager.rolesDataManager.mercenaryData [MercenaryIdArray [i]].MercenaryGun.Damage;
			m_mercenaryData [i].MercenaryGun.Power = RolesDataManager.rolesDataManager.mercenaryData [MercenaryIdArray [i]].MercenaryGun.Power;
			m_mercenaryData [i].MercenaryGun.Ability = RolesDataManager.rolesDataManager.mercenaryData [MercenaryIdArray [i]].MercenaryGun.Ability;
			m_mercenaryData [i].MercenaryGun.CRI = RolesDataManager.rolesDataManager.mercenaryData [MercenaryIdArray [i]].MercenaryGun.CRI;
			m_mercenaryData [i].MercenaryGun.Penetration = RolesDataManager.rolesDataManager.mercenaryData [MercenaryIdArray [i]].MercenaryGun.Penetration;
			m_mercenaryData [i].MercenaryGun.Precise = RolesDataManager.rolesDataManager.mercenaryData [MercenaryIdArray [i]].MercenaryGun.Precise;
			m_mercenaryData [i].MercenaryGun.Size = RolesDataManager.rolesDataManager.mercenaryData [MercenaryIdArray [i]].MercenaryGun.Size;
			m_mercenaryData [i].MercenaryGun.Rate = RolesDataManager.rolesDataManager.mercenaryData [MercenaryIdArray [i]].MercenaryGun.Rate;
			m_mercenaryData [i].MercenaryGun.Speed = RolesDataManager.rolesDataManager.mercenaryData [MercenaryIdArray [i]].MercenaryGun.Speed;
			m_mercenaryData [i].MercenaryGun.Force = RolesDataManager.rolesDataManager.mercenaryData [MercenaryIdArray [i]].MercenaryGun.Force;
		}
		return m_mercenaryData;
	}

	/// <summary>
	/// Refills the two shared GunData objects from the gun table using the main and second gun ids,
	/// and returns the same array on every call, so callers holding it see later refills. Damage
	/// adds the role's current damage from rolesData, which already includes any bonus applied
	/// through rolesGetEquipment: gun damage 50 plus role damage 300 gives 350.
	/// </summary>
	public GunData[] GetRolesGun()
	{
		//主武器
		m_gunData [0].Id = MainGunId;
		m_gunData [0].Name = GunDataManager.gunDataManager.gunData [MainGunId].Name;
		m_gunData [0].Damage = GunDataManager.gunDataManager.gunData [MainGunId].Damage+RolesDataManager.rolesDataManager.rolesData[RolesId].Damage;
		m_gunData [0].Size = GunDataManager.gunDataManager.gunData [MainGunId].Size;
		m_gunData [0].Rate = GunDataManager.gunDataManager.gunData [MainGunId].Rate;
		m_gunData [0].Speed = GunDataManager.gunDataManager.gunData [MainGunId].Speed;
		m_gunData [0].Force = GunDataManager.gunDataManager.gunData [MainGunId].Force;
		m_gunData [0].Precise = GunDataManager.gunDataManager.gunData [MainGunId].Precise;
		m_gunData [0].CRI = GunDataManager.gunDataManager.gunData [MainGunId].CRI;
		m_gunData [0].CRIDamageRate = GunDataManager.gunDataManager.gunData [MainGunId].CRIDamageRate;
		m_gunData [0].CRIHeadRate = GunDataManager.gunDataManager.gunData [MainGunId].CRIHeadRate;
		m_gunData [0].Penetration = GunDataManager.gunDataManager.gunData [MainGunId].Penetration;
		m_gunData [0].Type = GunDataManager.gunDataManager.gunData [MainGunId].Type;
		m_gunData [0].Power = GunDataManager.gunDataManager.gunData [MainGunId].Power;
		m_gunData [0].Ability = GunDataManager.gunDataManager.gunData [MainGunId].Ability;
			
		//副武器
		m_gunData [1].Id = SecondGunId;
		m_gunData [1].Name = GunDataManager.gunDataManager.gunData [SecondGunId].Name;
		m_gunData [1].Damage = GunDataManager.gunDataManager.gunData [SecondGunId].Damage+RolesDataManager.rolesDataManager.rolesData[RolesId].Damage;
		m_gunData [1].Size = GunDataManager.gunDataManager.gunData [SecondGunId].Size;
		m_gunData [1].Rate = GunDataManager.gunDataManager.gunData [SecondGunId].Rate;
		m_gunData [1].Speed = GunDataManager.gunDataManager.gunData [SecondGunId].Speed;
		m_gunData [1].Force = GunDataManager.gunDataManager.gunData [SecondGunId].Force;
		m_gunData [1].Precise = GunDataManager.gunDataManager.gunData [SecondGunId].Precise;
		m_gunData [1].CRI = GunDataManager.gunDataManager.gunData [SecondGunId].CRI;
		m_gunData [1].CRIDamageRate = GunDataManager.gunDataManager.gunData [SecondGunId].CRIDamageRate;
		m_gunData [1].CRIHeadRate = GunDataManager.gunDataManager.gunData [SecondGunId].CRIHeadRate;
		m_gunData [1].Penetration = GunDataManager.gunDataManager.gunData [SecondGunId].Penetration;
		m_gunData [1].Type = GunDataManager.gunDataManager.gunData [SecondGunId].Type;
		m_gunData [1].Power = GunDataManager.gunDataManager.gunData [SecondGunId].Power;
		m_gunData [1].Ability = GunDataManager.gunDataManager.gunData [SecondGunId].Ability;
		return m_gunData;
	}

	/// <summary>
	/// Refills and returns the one shared RolesData. Blood gains 50 per military rank id: rank id 3
	/// adds 150 to the table value, and rank id 0 adds nothing.
	/// </summary>
	public RolesData GetRoles()
	{
		m_rolesData.Id = RolesDataManager.rolesDataManager.rolesData [RolesId].Id;
		m_rolesData.rolesName = RolesDataManager.rolesDataManager.rolesData [RolesId].rolesName;
		m_rolesData.rolesBlood = RolesDataManager.rolesDataManager.rolesData [RolesId].rolesBlood+MilitaryRankId*50;
		m_rolesData.rolesDefense = RolesDataManager.rolesDataManager.rolesData [RolesId].rolesDefense;
		m_rolesData.Damage = RolesDataManager.rolesDataManager.rolesData [RolesId].Damage;
		m_rolesData.Speed = RolesDataManager.rolesDataManager.rolesData [RolesId].Speed;
		m_rolesData.PropsPower = RolesDataManager.rolesDataManager.rolesData [RolesId].PropsPower;
		m_rolesData.Ability = RolesDataManager.rolesDataManager.rolesData [RolesId].Ability;
		return m_rolesData;
	}

	/// <summary>
	/// Returns four values for the level chosen in UIManager, in this order: the first requirement,
	/// its amount, the second requirement, its amount.
	/// </summary>
	public int[] GetRequirement()
	{
		int[] RequirementArray = new int[4];
		RequirementArray [0] =GunDataManager.gunDataManager.levelData [UIManager.uiManager.ChooseLevel_CueLevelId].RequirementOne;
		RequirementArray [1] =GunDataManager.gunDataManager.levelData [UIManager.uiManager.ChooseLevel_CueLevelId].RequirementOneNum;
		RequirementArray [2] =GunDataManager.gunDataManager.levelData [UIManager.uiManager.ChooseLevel_CueLevelId].RequirementTwo;
		RequirementArray [3] =GunDataManager.gunDataManager.levelData [UIManager.uiManager.ChooseLevel_CueLevelId].RequirementTwoNum;
		return RequirementArray;
	}

	public int GetRecommendGunId()
	{
		return GunDataManager.gunDataManager.levelData [UIManager.uiManager.ChooseLevel_CueLevelId].GunId;
	}

	public int GetRewardMoney()
	{
		return GunDataManager.gunDataManager.levelData [UIManager.uiManager.ChooseLevel_CueLevelId].Gold;
	}

	#region 存取数据
	//存角色
	public void CurDataSave()
	{
		// OpenOrCreate keeps an existing file, so writing starts at position 0 and overwrites the
		// old record in place.
		FileStream file = new FileStream (Application.persistentDataPath + "/CurPlayerData.dat", FileMode.OpenOrCreate, FileAccess.ReadWrite);
		BinaryWriter write = new BinaryWriter (file);
		BinaryReader read = new BinaryReader (file);
		// The field order here is the file format. CurDataGet reads the same fields in the same
		// order and types: all are int32 except the floats Volume, Sensitive and Exp.
		write.Write (curChapterId);
		write.Write (FreshGuidId);
		write.Write (Volume);
		write.Write (Sensitive);
		write.Write (RolesId);
		write.Write (MainGunId);
		write.Write (SecondGunId);
		write.Write (BombNum);
		write.Write (RocketNum);
		write.Write (MedicineNum);
		write.Write (GoldNum);
		write.Write (FightMoneyNum);
		write.Write (MercenaryNum);
		// The count is written first and then that many ids, so the reader knows how many ids to
		// read back.
		for(int i=0;i<MercenaryNum;i++)
			{write.Write (MercenaryIdArray[i]);}
		for (int i=0; i<EquipmentsId.Length; i++) {
			write.Write (EquipmentsId[i]);
		}
		write.Write (MilitaryRankId);
		write.Write (Exp);
		file.Close ();
	}

	/// <summary>
	/// Loads the player record. An empty file, as on a first run, is filled by CurDataSave with the
	/// current field values, which then act as defaults, and the fields stay unchanged.
	/// </summary>
	public void CurDataGet()
	{
		FileStream file = new FileStream (Application.persistentDataPath + "/CurPlayerData.dat", FileMode.OpenOrCreate, FileAccess.ReadWrite);
		BinaryWriter write = new BinaryWriter (file);
		BinaryReader read = new BinaryReader (file);
		if (file.Length==0) {
			file.Close ();
			CurDataSave ();
		} else {
			curChapterId = read.ReadInt32 ();
			FreshGuidId = read.ReadInt32 ();
			Volume = read.ReadSingle ();
			Sensitive = read.ReadSingle ();
			RolesId = read.ReadInt32 ();
			MainGunId = read.ReadInt32 ();
			SecondGunId = read.ReadInt32 ();
			BombNum = read.ReadInt32 ();
			RocketNum = read.ReadInt32 ();
			MedicineNum = read.ReadInt32 ();
			GoldNum = read.ReadInt32 ();
			FightMoneyNum = read.ReadInt32 ();
			MercenaryNum = read.ReadInt32 ();
			// The list is cleared so the loaded ids replace, rather than extend, any ids already
			// held.
			MercenaryIdArray.Clear ();
			for (int i=0; i<MercenaryNum; i++) {
				MercenaryIdArray.Add (read.ReadInt32 ());
			}			
			for (int i=0; i<EquipmentsId.Length; i++) {
				EquipmentsId[i] = read.ReadInt32 ();
			}
			MilitaryRankId = read.ReadInt32 ();
			Exp = read.ReadSingle ();
		}
		file.Close ();
	}

	//存关卡
	public void LevelDataSave()
	{
		// Each level is stored as two int32 values, StarNum and then IsLock, in array order.
		FileStream file = new FileStream (Application.persistentDataPath + "/LevelData.dat", FileMode.OpenOrCreate, FileAccess.ReadWrite);
		BinaryWriter write = new BinaryWriter (file);
		// The first two levels are set to IsLock 1 before writing. InitPlayerLevelData hides the
		// lock object for levels with this value.
		GunDataManager.gunDataManager.levelData [0].IsLock = 1;
		GunDataManager.gunDataManager.levelData [1].IsLock = 1;
		for(int i=0;i<GunDataManager.gunDataManager.levelData.Length;i++)
		{
			write.Write (GunDataManager.gunDataManager.levelData [i].StarNum);
			write.Write (GunDataManager.gunDataManager.levelData [i].IsLock);
		}
		file.Close ();
	}

	public void LevelDataGet()
	{
		FileStream file = new FileStream (Application.persistentDataPath + "/LevelData.dat", FileMode.OpenOrCreate, FileAccess.ReadWrite);
		BinaryReader read = new BinaryReader (file);
		if(file.Length==0)
		{
			file.Close ();
			LevelDataSave ();
		}
		else
		{
			// The loop stops at the end of the array or the end of the file. If the file holds
			// fewer records than there are levels, the remaining levels keep their in-memory
			// values; extra records are ignored.
			for(int i=0;i<GunDataManager.gunDataManager.levelData.Length&&file.Position<file.Length;i++)
			{
				GunDataManager.gunDataManager.levelData [i].StarNum = read.ReadInt32 ();
				GunDataManager.gunDataManager.levelData [i].IsLock = read.ReadInt32 ();
			}
		}
		file.Close ();
	}
	#endregion

	#region 初始化数据
	/// <summary>
	/// Loads the player file, then updates the UI: the rank label (shown as rank id plus one), rank
	/// sprites, currency labels, the equipped state of guns, equipment and mercenaries, and supply
	/// counts.
	/// </summary>
	public void InitPlayerData()
	{
		CurDataGet ();
		UIManager.uiManager.MR_MilitaryRankLabel.text = "Lv. " + (MilitaryRankId + 1).ToString ();
		UIManager.uiManager.MR_MilitaryRankSpt [0].spriteName = "MR_" + MilitaryRankId;
		UIManager.uiManager.MR_MilitaryRankSpt [1].spriteName = "MR_" + MilitaryRankId;
		// The experience bar scales Exp against the rank's base to a width of 366. For example,
		// Exp 50 with base 200 gives 0.25 * 366 = 91.5, which the cast truncates to 91.
		UIManager.uiManager.MR_ExpSpt.width = (int)(Exp / UIManager.uiManager.MR_ExpBase [MilitaryRankId] * 366);
		UIManager.uiManager.GoldLabel.text = GoldNum.ToString ();
		UIManager.uiManager.FightMoneyLabel.text = FightMoneyNum.ToString ();

		UIManager.uiManager.Shop_GunsObj [MainGunId].GetComponent<GunInfo> ().EquipmentBtn.SetActive (false);
		UIManager.uiManager.Shop_GunsObj [MainGunId].GetComponent<GunInfo> ().EquipedBtn.SetActive (true);


		UIManager.uiManager.Shop_GunsObj [SecondGunId].GetComponent<GunInfo> ().EquipmentBtn.SetActive (false);
		UIManager.uiManager.Shop_GunsObj [SecondGunId].GetComponent<GunInfo> ().EquipedBtn.SetActive (true);

		for (int i = 0; i < EquipmentsId.Length; i++) {
			if(EquipmentsId[i]!=-1)
			{
				UIManager.uiManager.Shop_Prop_EquipmentObj [EquipmentsId [i]].GetComponent<ThingsInfo> ().EquipmentBtn.SetActive (false);
				UIManager.uiManager.Shop_Prop_EquipmentObj [EquipmentsId [i]].GetComponent<ThingsInfo> ().EquipedBtn.SetActive (true);
				// Adds each equipment's bonuses to role 0's stats, so RolesDataManager's rolesData
				// and equipmentData must already be built. Calling this method again adds the
				// bonuses a second time.
				RolesDataManager.rolesDataManager.rolesGetEquipment (0, EquipmentsId [i]);
			}
		}
		for(int i=0;i<MercenaryNum;i++)
		{
			UIManager.uiManager.Shop_Mercenary_MercenaryObj [MercenaryIdArray [i]].GetComponent<ThingsInfo> ().EquipmentBtn.SetActive (false);
			UIManager.uiManager.Shop_Mercenary_MercenaryObj [MercenaryIdArray [i]].GetComponent<ThingsInfo> ().EquipedBtn.SetActive (true);
		}

		UIManager.uiManager.Shop_Prop_SupplyNumLabel [0].text = "x"+playerState.MedicineNum.ToString ();
		UIManager.uiManager.Shop_Prop_SupplyNumLabel [1].text = "x"+playerState.BombNum.ToString ();
		UIManager.uiManager.Shop_Prop_SupplyNumLabel [2].text = "x"+playerState.RocketNum.ToString ();
		UIManager.uiManager.FreshGuideID = FreshGuidId;
		UIManager.uiManager.ChooseLevel_CurLevelChapterId = curChapterId;
	}

	/// <summary>
	/// Loads the level records, then hides the lock object of each level whose IsLock is 1 and
	/// switches the level's earned stars to the star sprite.
	/// </summary>
	public void InitPlayerLevelData()
	{
		LevelDataGet ();
		for(int i=0;i<GunDataManager.gunDataManager.levelData.Length;i++)
		{
			if(GunDataManager.gunDataManager.levelData[i].IsLock==1)
			{
				UIManager.uiManager.ChooseLevel_LockObjArray [i].SetActive (false);
			}
			for(int j=0;j<GunDataManager.gunDataManager.levelData[i].StarNum;j++)
			{
				// Each level has three star sprites: level 2 with 2 stars sets indices 6 and 7.
				UIManager.uiManager.ChooseLevel_LevelStar [i*3+j].spriteName = "star";
				UIManager.uiManager.ChooseLevel_LevelStar [i*3+j].MakePixelPerfect ();
			}
		}
	}
	#endregion

	public void PassLevel(int starNum,bool ispass)
	{
		Is_PassLevel = ispass;
		StarNum = starNum;
	}

	public void SetVolumAndSensitive(float volume,float sensitive)
	{
		Volume = volume;
		Sensitive = sensitive;
		CurDataSave ();
	}

	/// <summary>
	/// For each supply, a count above 3 keeps the part above 3 and adds the new amount; otherwise
	/// the new amount replaces the count. Bombs 5 with bombNum 2 give 5 - 3 + 2 = 4, and bombs 2
	/// with bombNum 3 give 3. The result is saved.
	/// </summary>
	public void SetSupplyNum(int medicineNum,int bombNum,int rocketNum)
	{
		if (BombNum > 3) {
			BombNum =BombNum-3+bombNum;
		}else{
			BombNum =bombNum;
		}

		if (MedicineNum > 3) {
			MedicineNum = MedicineNum - 3 + medicineNum;
		}else{
			MedicineNum =medicineNum;
		}

		if (RocketNum > 3) {
			RocketNum = RocketNum - 3 + rocketNum;
		}else{
			RocketNum = rocketNum;
		}

		CurDataSave ();
	}

	/// <summary>
	/// Deducts money from FightMoneyNum and saves only when the balance covers the cost; otherwise
	/// nothing changes and the method returns false. A balance equal to the cost succeeds and
	/// leaves 0.
	/// </summary>
	public bool BuyFuhuo(int money)
	{
		if (FightMoneyNum >= money) {   
			FightMoneyNum -=money;
			CurDataSave ();
			return true;
		}
		return false;
	}

}
