/*
 * Drives the menu scene: the intro screen, the level-select map, the shop with its bank tab, and
 * the guided first-run tutorial, all in one component that other scripts reach through the static
 * uiManager. Start loads gun, role and player data, applies the result of a just-finished level,
 * then picks the panel to show from the first-run, recommended-gun and FreshGuideID states. Every
 * purchase goes through BuyThingsCountMoney, which charges gold or fight money, saves and plays a
 * coin sound; the buy and equip methods then swap item buttons and persist through PlayerState.
 * FreshGuideID steps from -1 up to 4 as the player carries out each guided action, so those
 * handlers advance it in a fixed order. Update runs the loading spinner, the logo fill and Escape
 * navigation.
 */
using UnityEngine;
using System.Collections;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so scripts that read it in their own Start find it already set.
    /// </summary>
    public static UIManager uiManager = null;

    /// <summary>
    /// Experience needed to leave each rank, indexed by MilitaryRankId; its 28 entries cover ranks
    /// 0 to 27, and SetMilitaryRank treats 27 as the top rank.
    /// </summary>
    public int[] MR_ExpBase = { 100, 300, 600, 1000, 2000, 3000, 5000, 7000, 9000, 12000, 15000, 18000, 21000, 24000, 27000, 30000, 32000, 35000, 38000, 41000, 45000, 48000, 50000, 52000, 55000, 58000, 60000, 70000 };
    public GameObject ShopInterface;
    public GameObject[] Shop_OptionsBtns;
    /// <summary>
    /// Gold prices of the three supplies in the order BuySupply uses them: medicine, bomb, rocket.
    /// ShopInterfaceInitSupplyPriceLabel writes each one to the label at the same index.
    /// </summary>
    private int[] Shop_Prop_SupplyPrice = { 1000, 800, 1200 };
    public GameObject[] Shop_ThingsView;
    public GameObject Shop_OptionsBtnMark;
    public GameObject Shop_ScrollBar;
    /// <summary>
    /// Index into Shop_ThingsView of the tab now shown; ShopInterfaceOptionsBtnFun hides this view
    /// before switching, and ShopInterfaceTypeBtnFun filters the grid under it.
    /// </summary>
    public int Shop_ActiveId;
    public UILabel[] Shop_TypeBtnLabel;
    public GameObject[] Shop_TypeBtns;
    public GameObject Shop_TypeBtnMark;
    public GameObject[] Shop_GunsObj;
    public UILabel Shop_NoteLabel;
    //个人信息
    public UISprite[] MR_MilitaryRankSpt; //军衔
    public UILabel MR_MilitaryRankLabel; //Lv等级
    public UISprite MR_ExpSpt;  //经验
    //装备武器界面
    public GameObject EquipmentGunInterface;
    public UITexture EquipmentGun_ChoseGun;
    public UITexture EquipmentGun_MainGun;
    public UITexture EquipmentGun_SecondGun;
    /// <summary>
    /// Gun shown in the equip panel; the main and secondary equip buttons act on whichever id this
    /// holds.
    /// </summary>
    public int EquipmentGun_ChoseGun_Id;
    //购买药物等物品数量显示
    public UILabel[] Shop_Prop_SupplyNumLabel;
    public UILabel[] Shop_Prop_SupplyPriceLabel;
    public GameObject[] Shop_Prop_EquipmentObj;
    public GameObject[] Shop_Mercenary_MercenaryObj;
    //金币显示
    public UILabel GoldLabel;
    public UILabel FightMoneyLabel;

    //选关界面
    public GameObject ChooseLevelInterface;
    public GameObject ChooseLevel_LevelFatherObj;
    /// <summary>
    /// Chapter page shown on the level map, kept between 0 and 3 by the arrow buttons; each step
    /// moves the level parent by 1290 units along x.
    /// </summary>
    public int ChooseLevel_CurLevelChapterId;
    public GameObject ChooseLevel_LeftArrowBtn;
    public GameObject ChooseLevel_RightArrowBtn;
    /// <summary>
    /// Taken from PlayerState.CurLevelID in Start and replaced by ChooseLevelBtn; settlement, the
    /// recommended-gun jump and scene loading all read it.
    /// </summary>
    public int ChooseLevel_CueLevelId; //当前所选的关卡Id
    public GameObject[] ChooseLevel_LockObjArray;
    public UISprite[] ChooseLevel_LevelStar;
    public GameObject ChooseLevel_StartGameInterface;
    public UILabel[] ChooseLevel_LevelNameLabel;
    public UILabel ChooseLevel_Requirement1;
    public UILabel ChooseLevel_REquirement2;
    //黑色过场
    public GameObject ChooseLevel_ChangePanel; //布
    public GameObject ChooseLevel_ChangeTextureLeft;
    public GameObject ChooseLevel_ChangeTextureRight;
    //进入游戏前的Loading
    public GameObject ChooseLevel_ChangeLoadingObj; //布
    public GameObject ChooseLevel_ChangeLoadingQaun; //圆弧
    /// <summary>
    /// While true, Update turns the loading ring by 60 degrees every 0.2 seconds.
    /// </summary>
    public bool Is_Loading;

    //获得武器界面
    public GameObject GetGunInterface;
    public GameObject GetGunEffect; //获得武器后的特效
    public UILabel GetGun_GunName; //武器名
    public GameObject GetGun_GunInfoObj;
    public GameObject GetGun_DoneBtn; //完成按键
    /// <summary>
    /// Copy of the bought gun's texture; BuyGun creates it and GetGunDoneBtnFunction destroys it,
    /// so this script owns it between those two calls.
    /// </summary>
    private GameObject GetGun_GunTex = null;

    //新手引导
    public int FreshGuideID;
    public GameObject FreshGuideInterface;
    public GameObject[] FreshGuide_Buttons;


    
	/// <summary>
	/// Shared timer: Update adds frame time to it both for the loading spinner and for the bullet
	/// logo fill.
	/// </summary>
	private float i_LoadingTime;
    public GameObject LogoTex;
    public GameObject LogoObj;
    public GameObject SparksEffect;
    public GameObject GuideObj;
    public GameObject ElectorEffect;
    public GameObject AssetsObj;
    public GameObject MilitaryRankObj;
    public AudioSource[] GuideAudio;
    public GameObject Guide_Nan3Obj;
    public GameObject Guide_Nan2Obj;
    private int Guide_AudioId;
    public GameObject[] Guide_AllBtn;
    public UITexture BulletLogoTex;

    public UILabel ChooseLevel_StartGame_Tile;
    public UILabel ChooseLevel_StartGame_Reward;
    public GameObject[] ChooseLevel_StartGame_Recommond;
    public GameObject ChooseLevel_Libao;
    public GameObject ChooseLevel_Libao2;

    public AudioSource BuythingsMoneyAudio;

    private float i_BulletLogoTime;
    /// <summary>
    /// Set by ShowLogoAnim after the guide animation has run; Update then fills BulletLogoTex until
    /// it is full and clears this.
    /// </summary>
    private bool Is_BulletLogoTime;
    

    /// <summary>
    /// Gun bought most recently by BuyGun, kept so the Done button can open the equip panel for it.
    /// </summary>
    private int Shop_BuyGunId;

    /// <summary>
    /// Lets BackToMainManu start the intro animation at most once per scene load; Start sets it
    /// true and clears it on the first run, because Start starts the animation itself there.
    /// </summary>
    private bool Is_ChangeLevel;
    

	// Use this for initialization
    void Awake()
    {
        uiManager = this;
    }

	void Start ()
    {
        Is_ChangeLevel = true;
        // The data managers load before the player data because the settlement below reads
        // levelData and the player's saved fields.
        GunDataManager.gunDataManager.GetInitGun();
        GunDataManager.gunDataManager.InitGundata();
        GunDataManager.gunDataManager.InitLevelData();
        RolesDataManager.rolesDataManager.InitRolesData();
        RolesDataManager.rolesDataManager.InitMercenaryData();
        RolesDataManager.rolesDataManager.InitEquipmentData();
        PlayerState.playerState.LevelDataGet();
        PlayerState.playerState.CurDataGet();
        // The level just played; PassLevelDataSettlement below reads this id, so it has to be set
        // before that call.
        ChooseLevel_CueLevelId = PlayerState.playerState.CurLevelID;
        AudioListener.volume = PlayerState.playerState.Volume;
        // Results of a level finished before this scene loaded are applied once, then the flag is
        // cleared so a later reload of the scene does not award them again.
        if (PlayerState.playerState.Is_PassLevel)
        {
            PassLevelDataSettlement(PlayerState.playerState.StarNum);
            PlayerState.playerState.Is_PassLevel = false;
        }
        PlayerState.playerState.InitPlayerData();
        PlayerState.playerState.InitPlayerLevelData();
        ShopInterfaceInitSupplyPriceLabel();
        //游戏首次进选关场景
        if (PlayerState.playerState.Is_Once)
        {
            // First entry into the scene: play the intro slide-in and leave the guide screen in
            // front.
            StartCoroutine("GuidInterfaceAnim");
            if (Application.platform == RuntimePlatform.Android)
            {
				
                if (Application.platform == RuntimePlatform.Android)
                {
                    // On Android the first entry also shows an interstitial ad before the audio
                    // settings are applied.
                    Adunion4Unity.Instance.showInterstitialAd("gamestart");
                }
                // With music enabled, a saved volume of 0 is raised to 0.5 so the session is
                // audible; with music disabled both the listener and the saved volume are set to
                // 0.
                if (JiFei.instance.isMusic)
                {
                    if (PlayerState.playerState.Volume == 0f)
                    {
                        AudioListener.volume = 0.5f;

                    }
                    else
                    {
                        AudioListener.volume = PlayerState.playerState.Volume;
                    }
                }
                else
                {
                    AudioListener.volume = 0;
                    PlayerState.playerState.Volume = 0;
                }
            }
            PlayerState.playerState.Is_Once = false;
            // Clearing the flag stops BackToMainManu from starting the intro animation a second
            // time, since it was just started above.
            Is_ChangeLevel = false; //不加载场景，节约时间
        }
        else if (PlayerState.playerState.Is_RecommendGun)
        {
            // Coming back with Is_RecommendGun set opens the gun tab scrolled toward the current
            // level's recommended gun, and the flag is cleared so it happens once.
            GuideObj.SetActive(false);
            ShopInterface.SetActive(true);
            ChooseLevelRecommondGun();
            PlayerState.playerState.Is_RecommendGun = false;
            AssetsObj.SetActive(true);
        }
        else
        {
            // Otherwise the panel depends on the tutorial step: 0 resumes in shop tab 2 with the
            // first hint, 3 resumes on the map with its hint, and any other value goes straight to
            // the map with the assets and rank bar shown.
            if (FreshGuideID == 0)
            {
                ChooseLevelInterface.SetActive(false);
                GuideObj.SetActive(false);
                ShopInterface.SetActive(true);
                ShopInterfaceOptionsBtnFun(2);
                FreshGuideInterface.SetActive(true);
                FreshGuide_Buttons[0].SetActive(true);
                PlayerState.playerState.CurDataSave();
            }
            else if (FreshGuideID == 3)
            {
                GuideObj.SetActive(false);
                ChooseLevelInterface.SetActive(true);
                FreshGuideInterface.SetActive(true);
                FreshGuide_Buttons[FreshGuideID].SetActive(true);
            }
            else
            {
                GuideObj.SetActive(false);
                AssetsObj.SetActive(true);
                MilitaryRankObj.SetActive(true);
                ChooseLevelInterface.SetActive(true);
            }
        }
        // Slides the level map to the current chapter page and sets the arrows to match.
        InitChooseLevelInterfaceChapter();
}
	
	// Update is called once per frame
	void Update ()
    {
        if (Is_Loading)
        {
            i_LoadingTime += Time.deltaTime;
            // Turning in fixed 60-degree steps every 0.2 seconds gives a stepped spin rather than
            // a smooth one; the timer is reset after each step.
            if (i_LoadingTime >= 0.2f)
            {
                ChooseLevel_ChangeLoadingQaun.transform.Rotate(0f, 0f, 60f);
                i_LoadingTime = 0f;
            }
        }

        //安卓监听退出
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android the Home key quits the application.
            if (Input.GetKeyDown(KeyCode.Home))
            {
                Application.Quit();
            }
        }
        
        if (Is_BulletLogoTime)
        {
            
            // The fill shares the spinner's timer and grows by seven per second, so from 0 it is
            // full after about 0.14 seconds; the exact comparison with 1 depends on fillAmount
            // being capped at 1.
            i_LoadingTime += Time.deltaTime;
            BulletLogoTex.GetComponent<UITexture>().fillAmount = i_LoadingTime * 7;
            if (BulletLogoTex.GetComponent<UITexture>().fillAmount == 1)
            {
                Is_BulletLogoTime = false;
                ElectorEffect.SetActive(true);
                GuideAudio[3].Play();
            }
        }
        // Escape closes the front screen: the shop returns to the map when no popup or tutorial
        // lies over it, the map returns to the guide screen when no gift or start panel is open,
        // and the guide screen exits the game.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("1");
            if(ShopInterface.activeSelf&&!GetGunInterface.activeSelf&&
                !EquipmentGunInterface.activeSelf && !FreshGuideInterface.activeSelf)
            {
                Debug.Log("2");
                ShopInterface.SetActive(false);
                ChooseLevelInterface.SetActive(true);
            }
            else if(ChooseLevelInterface.activeSelf && !ChooseLevel_Libao2.activeSelf &&
                !ChooseLevel_StartGameInterface.activeSelf && !FreshGuideInterface.activeSelf)
            {
                BackToMainManu();
                if (Application.platform == RuntimePlatform.Android)
                {
                    Adunion4Unity.Instance.showBannerAd(7);
                }
            }
            else if(GuideObj.activeSelf)
            {
                JiFei.instance.ExitGame();
            }
        }

    }

    public void ShopInterfaceInitSupplyPriceLabel()
    {
        // Writes each supply price to its label, so Shop_Prop_SupplyPriceLabel needs at least as
        // many entries as the price array.
        for(int i = 0; i < Shop_Prop_SupplyPrice.Length; i++)
        {
            Shop_Prop_SupplyPriceLabel[i].text = Shop_Prop_SupplyPrice[i].ToString();
        }
    }

    public void ShopInterfaceOptionsBtnFun( int id)
    {
        
        // Switches to shop tab id: moves the highlight under its button, swaps the visible item
        // view, scrolls to the top, relabels the type buttons and finally shows every item by
        // calling the filter with 4.
        Shop_OptionsBtnMark.transform.parent = Shop_OptionsBtns[id].transform;
        Shop_OptionsBtnMark.transform.localPosition = new Vector3(0f, 4.6f, 0f);

        // Hiding before showing means a call with the current tab leaves that view visible.
        Shop_ThingsView[Shop_ActiveId].SetActive(false);
        Shop_ThingsView[id].SetActive(true);

        Shop_ScrollBar.GetComponent<UIScrollBar>().value = 0;
        // Shop_ActiveId must be updated before ShopInterfaceTypeBtnFun runs, because that method
        // filters the grid of the active view.
        Shop_ActiveId = id;

        ShopInterfaceTypeSpriteChange(id);
        ShopInterfaceTypeBtnFun(4);
    }

    //商品分类按键图标变换
    public void ShopInterfaceTypeSpriteChange(int id)
    {
        
        
            // Relabels the type filter buttons per tab: 0 gun types, 1 supplies and equipment with
            // only buttons 0, 1 and 4 shown, 2 four categories, 3 no buttons at all. Ids outside 0
            // to 3 change nothing. Button 4 is the show-all filter.
            if (id == 0)
            {
                Shop_TypeBtnLabel[0].text = "ASSAULT RIFLE";
                Shop_TypeBtnLabel[1].text = "SUBMACHINE GUN";
                Shop_TypeBtnLabel[2].text = "SNIPER RIFLE";
                Shop_TypeBtnLabel[3].text = "SHOTGUN";
                
                for (int i = 0; i < Shop_TypeBtns.Length; i++)
                {
                    Shop_TypeBtns[i].SetActive(true);
                }
               
            }

            if (id == 1)
            {
                Shop_TypeBtnLabel[0].text = "SUPPLIES";
                Shop_TypeBtnLabel[1].text = "EQUIPMENT";

                Shop_TypeBtns[0].SetActive(true);
                Shop_TypeBtns[1].SetActive(true);
                Shop_TypeBtns[2].SetActive(false);
                Shop_TypeBtns[3].SetActive(false);
                Shop_TypeBtns[4].SetActive(true);
                
            }

            if(id == 2)
            {
                Shop_TypeBtnLabel[0].text = "COMMON";
                Shop_TypeBtnLabel[1].text = "ARMOURED";
                Shop_TypeBtnLabel[2].text = "MECHANICAL";
                Shop_TypeBtnLabel[3].text = "MYSTERIOUS";
                for (int i = 0; i < Shop_TypeBtns.Length; i++)
                {
                    Shop_TypeBtns[i].SetActive(true);
                }
            }
            if(id == 3)
            {
                for (int i = 0; i < Shop_TypeBtns.Length; i++)
                {
                    Shop_TypeBtns[i].SetActive(false);
                }
            }
        
    }

    //商品分类按键功能
    public void ShopInterfaceTypeBtnFun(int Typeid)
    {
        // Moves the highlight onto the pressed type button, then filters the active view's grid: 0
        // to 3 keeps only children tagged "Type" plus that id, so 2 shows just "Type2" items; 4
        // shows every child.
        Shop_TypeBtnMark.transform.parent = Shop_TypeBtns[Typeid].transform;
        Shop_TypeBtnMark.transform.localPosition = new Vector3(0f, 0f, 0f);

        // The active view needs a child named "Grid" carrying a UIGrid; gun cards get their tags
        // from ShopInterfaceOneGunObjGetData, so they follow each gun's Type.
        Transform grid = Shop_ThingsView[Shop_ActiveId].transform.FindChild("Grid");

        if (Typeid != 4)
        {
            foreach (Transform t in grid)
            {
                if (t.tag == "Type" + Typeid.ToString())
                {
                    t.gameObject.SetActive(true);
                }
                else
                {
                    t.gameObject.SetActive(false);
                }
            }
        }
        //如果id为4则初始化
        else
        {
            foreach (Transform t in grid)
            {
                t.gameObject.SetActive(true);
            }
        }

        // Repositioning after the toggles lays out only the children left active, so hidden items
        // leave no gaps, and the scroll resets to the top.
        grid.GetComponent<UIGrid>().Reposition();
        Shop_ScrollBar.GetComponent<UIScrollBar>().value = 0f;
    }

    //获取每个武器的信息
    public void ShopInterfaceOneGunObjGetData(int gunId)
    {
        // Fills gun card gunId from gunData at the same index, so Shop_GunsObj and gunData have to
        // share one ordering.
        Shop_GunsObj[gunId].GetComponent<GunInfo>().Name.text = GunDataManager.gunDataManager.gunData[gunId].Name;
        Shop_GunsObj[gunId].GetComponent<GunInfo>().Damage.text = GunDataManager.gunDataManager.gunData[gunId].Damage.ToString();
        Shop_GunsObj[gunId].GetComponent<GunInfo>().Size.text = GunDataManager.gunDataManager.gunData[gunId].Size.ToString();
        Shop_GunsObj[gunId].GetComponent<GunInfo>().Rate.text = GunDataManager.gunDataManager.gunData[gunId].Rate.ToString();
        Shop_GunsObj[gunId].GetComponent<GunInfo>().ReloadSpeed.text = GunDataManager.gunDataManager.gunData[gunId].Speed.ToString();
        // This tag is what ShopInterfaceTypeBtnFun matches when filtering by type.
        Shop_GunsObj[gunId].tag = "Type" + GunDataManager.gunDataManager.gunData[gunId].Type.ToString();
        Shop_GunsObj[gunId].GetComponent<GunInfo>().BuyGold.text = GunDataManager.gunDataManager.gunData[gunId].BuyGold.ToString();
    }

    public void ShopInterfaceOneEquipmentGetData(int Id)
    {
        // An equipment card shows only its gold price.
        Shop_Prop_EquipmentObj[Id].GetComponent<ThingsInfo>().Gold.text = RolesDataManager.rolesDataManager.equipmentData[Id].BuyGold.ToString();
    }

    public void ShopInterfaceOneMercenaryGetData(int Id)
    {
        // A nonzero gold price is shown; a gold price of 0 means the diamond price is shown
        // instead, matching how BuyMercenary picks the currency.
        if (RolesDataManager.rolesDataManager.mercenaryData[Id].BuyGold != 0)
        {
            Shop_Mercenary_MercenaryObj[Id].GetComponent<ThingsInfo>().Gold.text = RolesDataManager.rolesDataManager.mercenaryData[Id].BuyGold.ToString();
        }
        else
        {
            Shop_Mercenary_MercenaryObj[Id].GetComponent<ThingsInfo>().Gold.text = RolesDataManager.rolesDataManager.mercenaryData[Id].BuyDiamond.ToString();
        }
    }

   

    //军衔设置
    public void SetMilitaryRank()
    {
        // One rank-up per call: when Exp reaches the current rank's threshold, the threshold is
        // subtracted and the rank rises. Example: rank 0 with 250 Exp passes 100, leaving 150 Exp
        // at rank 1 with label "Lv. 2" and sprite "MR_1". Any surplus above the next threshold
        // waits for a later call.
        if (PlayerState.playerState.Exp >= MR_ExpBase[PlayerState.playerState.MilitaryRankId])
        {
            if (PlayerState.playerState.MilitaryRankId != 27)
            {
                PlayerState.playerState.Exp -= MR_ExpBase[PlayerState.playerState.MilitaryRankId];
                PlayerState.playerState.MilitaryRankId++;
                 // The label shows rank plus one, so rank 0 reads "Lv. 1".
                 MR_MilitaryRankLabel.text = "Lv. "+(PlayerState.playerState.MilitaryRankId + 1).ToString(); //等级
                MR_MilitaryRankSpt[0].spriteName = "MR_" + PlayerState.playerState.MilitaryRankId; //取得图片
                MR_MilitaryRankSpt[1].spriteName = "MR_" + PlayerState.playerState.MilitaryRankId;
            }
            else
            {
                // At rank 27, the last table entry, Exp is held at that threshold instead of the
                // rank rising past the table.
                PlayerState.playerState.Exp = MR_ExpBase[27];
            }
        }
        
         MR_ExpSpt.width = (int)(PlayerState.playerState.Exp / MR_ExpBase[PlayerState.playerState.MilitaryRankId] * 366f);
    }

    //购买物品时金币数量的计算
    public bool BuyThingsCountMoney(int _price,bool Is_gold)
    {
        // Is_gold picks gold or fight money. On success the price is deducted, data saved, a coin
        // sound played 0.2 seconds later and true returned. On failure shop tab 3, the tab
        // ToShopBankInterface opens, is shown with the not-enough-money note, and false is
        // returned. A price equal to the balance succeeds and leaves 0.
        if (Is_gold)
        {
            if (PlayerState.playerState.GoldNum >= _price)
            {
                SetGoldAdd(-_price);
                PlayerState.playerState.CurDataSave();
                BuythingsMoneyAudio.PlayDelayed(0.2f);
                return true;
            }
            else
            {
                ShopInterfaceOptionsBtnFun(3);
                DontHaveEnoghMoney();
                return false;
            }
        }
        else
        {
            if (PlayerState.playerState.FightMoneyNum >= _price)
            {
                SetFightMoneyAdd(-_price);
                PlayerState.playerState.CurDataSave();
                BuythingsMoneyAudio.PlayDelayed(0.2f);
                return true;
            }
            else
            {
                ShopInterfaceOptionsBtnFun(3);
                DontHaveEnoghMoney();
                return false;
            }
        }
        
    }

    //购买武器
    public void BuyGun(int gunId)
    {
        // Guns always cost gold. On success the card swaps its Buy button for Equip, the purchase
        // is recorded, the shop is hidden and the get-gun panel shows a copy of the card texture.
        if (BuyThingsCountMoney(GunDataManager.gunDataManager.gunData[gunId].BuyGold, true))
        {
            //进入装备界面前的准备
            Shop_GunsObj[gunId].GetComponent<GunInfo>().BuyBtn.SetActive(false);
            Shop_GunsObj[gunId].GetComponent<GunInfo>().EquipmentBtn.SetActive(true);
            //数据保存
            GunDataManager.gunDataManager.SaveGunDataIsBuy(gunId);

            // Remembered so the Done button can open the equip panel for this gun.
            Shop_BuyGunId = gunId;

            //购买动画前的处理
            ShopInterface.SetActive(false);
            // The copy is parented under the info object and its local position and scale reset,
            // so it sits at the panel's origin at its own size rather than keeping the card's
            // placement.
            GetGun_GunTex = (GameObject)Instantiate(Shop_GunsObj[gunId].GetComponent<GunInfo>().GunTexture.gameObject);
            GetGun_GunTex.transform.parent = GetGun_GunInfoObj.transform;
            GetGun_GunTex.transform.localPosition = new Vector3(0f, 0f, 0f);
            GetGun_GunTex.transform.localScale = new Vector3(1f, 1f, 1f);
            GetGun_GunName.text = Shop_GunsObj[gunId].GetComponent<GunInfo>().Name.text;
            GetGunInterface.SetActive(true);
            // The panel tween scales from 0.5 to 1.2; resetting before playing restarts it from
            // 0.5 on every purchase.
            GetGun_GunInfoObj.GetComponent<TweenScale>().from = new Vector3(0.5f, 0.5f, 0.5f);
            GetGun_GunInfoObj.GetComponent<TweenScale>().to = new Vector3(1.2f, 1.2f, 1.2f);
            GetGun_GunInfoObj.GetComponent<TweenScale>().ResetToBeginning();
            GetGun_GunInfoObj.GetComponent<TweenScale>().PlayForward();
        }
    }

    public void BuyGunEffect()
    {
        // The Done button stays hidden until this runs, so the get-gun panel can only be closed
        // after the effect is shown.
        GetGunEffect.SetActive(true);
        GetGun_DoneBtn.SetActive(true);
    }

    //“完成”按钮的功能
    public void GetGunDoneBtnFunction()
    {
        // Closes the panel and destroys the texture copy so repeated purchases do not pile up
        // copies, then returns to the shop and opens the equip panel for the last gun bought.
        GetGun_DoneBtn.SetActive(false);
        GetGunInterface.SetActive(false);
        Destroy(GetGun_GunTex);
        ShopInterface.SetActive(true);

        //进入装备界面
        EquipmentBtnFun(Shop_BuyGunId);
    }

    //购买后直接进入装备界面
    public void EquipmentBtnFun(int gunId)
    {
        // Copies texture and size from the chosen, current main and current secondary gun cards
        // into the three slots. It indexes Shop_GunsObj with MainGunId and SecondGunId directly,
        // so both need to hold gun indices when the panel opens.
        EquipmentGun_ChoseGun_Id = gunId;
        EquipmentGun_ChoseGun.mainTexture = Shop_GunsObj[gunId].GetComponent<GunInfo>().GunTexture.mainTexture;
        EquipmentGun_ChoseGun.width = Shop_GunsObj[gunId].GetComponent<GunInfo>().GunTexture.width;
        EquipmentGun_ChoseGun.height = Shop_GunsObj[gunId].GetComponent<GunInfo>().GunTexture.height;
        EquipmentGun_MainGun.mainTexture = Shop_GunsObj[PlayerState.playerState.MainGunId].GetComponent<GunInfo>().GunTexture.mainTexture;
        EquipmentGun_MainGun.width = Shop_GunsObj[PlayerState.playerState.MainGunId].GetComponent<GunInfo>().GunTexture.width;
        EquipmentGun_MainGun.height = Shop_GunsObj[PlayerState.playerState.MainGunId].GetComponent<GunInfo>().GunTexture.height;
        EquipmentGun_SecondGun.mainTexture = Shop_GunsObj[PlayerState.playerState.SecondGunId].GetComponent<GunInfo>().GunTexture.mainTexture;
        EquipmentGun_SecondGun.width = Shop_GunsObj[PlayerState.playerState.SecondGunId].GetComponent<GunInfo>().GunTexture.width;
        EquipmentGun_SecondGun.height = Shop_GunsObj[PlayerState.playerState.SecondGunId].GetComponent<GunInfo>().GunTexture.height;
        EquipmentGunInterface.SetActive(true);
    }

    //关闭装备武器界面
    public void CloseEquipmentInterface()
    {
        EquipmentGunInterface.SetActive(false);
    }

    //装备主武器
    public void EquipmentMainGunBtnFun()
    {
        //先改变之前起效的武器显示状态
        if (PlayerState.playerState.MainGunId != -1)
        {
            // A MainGunId of -1 means no main gun; otherwise the old main gun's card goes back to
            // showing its Equip button.
            Shop_GunsObj[PlayerState.playerState.MainGunId].GetComponent<GunInfo>().EquipedBtn.SetActive(false);
            Shop_GunsObj[PlayerState.playerState.MainGunId].GetComponent<GunInfo>().EquipmentBtn.SetActive(true);
        }
        //后改变准备起效的状态
        PlayerState.playerState.MainGunId = EquipmentGun_ChoseGun_Id;
        // The chosen card then shows Equipped; choosing the gun that is already main flips its
        // buttons twice and ends on Equipped.
        Shop_GunsObj[EquipmentGun_ChoseGun_Id].GetComponent<GunInfo>().EquipmentBtn.SetActive(false);
        Shop_GunsObj[EquipmentGun_ChoseGun_Id].GetComponent<GunInfo>().EquipedBtn.SetActive(true);

        EquipmentGunInterface.SetActive(false);
        //保存数据
        PlayerState.playerState.CurDataSave();
    }

    //装备副武器
    public void EquipmentSecondGunBtnFun()
    {
        //先改变之前起效的武器显示状态
        if (PlayerState.playerState.SecondGunId != -1)
        {
            // Same swap as the main slot, applied to the secondary slot.
            Shop_GunsObj[PlayerState.playerState.SecondGunId].GetComponent<GunInfo>().EquipedBtn.SetActive(false);
            Shop_GunsObj[PlayerState.playerState.SecondGunId].GetComponent<GunInfo>().EquipmentBtn.SetActive(true);
        }
        //后改变准备起效的状态
        PlayerState.playerState.SecondGunId = EquipmentGun_ChoseGun_Id;
        Shop_GunsObj[EquipmentGun_ChoseGun_Id].GetComponent<GunInfo>().EquipmentBtn.SetActive(false);
        Shop_GunsObj[EquipmentGun_ChoseGun_Id].GetComponent<GunInfo>().EquipedBtn.SetActive(true);

        EquipmentGunInterface.SetActive(false);
        //保存数据
        PlayerState.playerState.CurDataSave();
    }

    //购买补给品
    public void BuySupply(int id)
    {
        // Ids 0, 1 and 2 buy one medicine, bomb or rocket at the matching gold price and update
        // the "x" count label; any other id buys nothing.
        switch(id)
        {
            case 0:
                if (BuyThingsCountMoney(Shop_Prop_SupplyPrice[0], true))
                {
                    PlayerState.playerState.MedicineNum++;
                    Shop_Prop_SupplyNumLabel[0].text = "x" + PlayerState.playerState.MedicineNum.ToString();
                    BuyThingsShowNote();
                }
                break;
            case 1:
                if (BuyThingsCountMoney(Shop_Prop_SupplyPrice[1], true))
                {
                    PlayerState.playerState.BombNum++;
                    Shop_Prop_SupplyNumLabel[1].text = "x" + PlayerState.playerState.BombNum.ToString();
                    BuyThingsShowNote();
                }
                break;
            case 2:
                if (BuyThingsCountMoney(Shop_Prop_SupplyPrice[2], true))
                {
                    PlayerState.playerState.RocketNum++;
                    Shop_Prop_SupplyNumLabel[2].text = "x" + PlayerState.playerState.RocketNum.ToString();
                    BuyThingsShowNote();
                }
                break;
            default:
                break;
        }
        // Runs for every id, including failed purchases and unknown ids.
        PlayerState.playerState.CurDataSave();
    }


    public void BuyEquipment(int id)
    {
        // Equipment is paid in gold; on success the card switches to its Equip button, the
        // purchase is saved and the note shown.
        if (BuyThingsCountMoney(RolesDataManager.rolesDataManager.equipmentData[id].BuyGold, true))
        {
            Shop_Prop_EquipmentObj[id].GetComponent<ThingsInfo>().BuyBtn.SetActive(false);
            Shop_Prop_EquipmentObj[id].GetComponent<ThingsInfo>().EquipmentBtn.SetActive(true);
            RolesDataManager.rolesDataManager.SaveEquipmentIsBuy(id);

            BuyThingsShowNote();
        }
    }

    //装备装备
    public void EquipEquipment(int Id)
    {
        // Part selects the equipment slot; a slot already holding an item has that item's card
        // reset and its bonus removed before the new item takes the slot.
        int part = Shop_Prop_EquipmentObj[Id].GetComponent<ThingsInfo>().Part;

       
        if ( PlayerState.playerState.EquipmentsId[part] == -1)
        {
        }
        else
        {
          
            // The slot value indexes Shop_Prop_EquipmentObj here while the slot is filled from
            // ThingsInfo.Id below, so each card's Id needs to equal its index in the array.
            Shop_Prop_EquipmentObj[PlayerState.playerState.EquipmentsId[part]].GetComponent<ThingsInfo>().EquipedBtn.SetActive(false);
            Shop_Prop_EquipmentObj[PlayerState.playerState.EquipmentsId[part]].GetComponent<ThingsInfo>().EquipmentBtn.SetActive(true);
            RolesDataManager.rolesDataManager.rolesTakeOffEquipment(0, PlayerState.playerState.EquipmentsId[part]);
        }
        PlayerState.playerState.EquipmentsId[part] = Shop_Prop_EquipmentObj[Id].GetComponent<ThingsInfo>().Id;
        Shop_Prop_EquipmentObj[Id].GetComponent<ThingsInfo>().EquipmentBtn.SetActive(false);
        Shop_Prop_EquipmentObj[Id].GetComponent<ThingsInfo>().EquipedBtn.SetActive(true);

        //保存数据
        PlayerState.playerState.CurDataSave();

        //为玩家添加隐藏属性
        RolesDataManager.rolesDataManager.rolesGetEquipment(0, Id);

        EquipThingsShowNote();
    }

    public void BuyMercenary(int Id)
    {
        //判断用金币还是钻石购买
        if (RolesDataManager.rolesDataManager.mercenaryData[Id].BuyGold != 0)
        {
            // A nonzero gold price means a gold purchase; otherwise a nonzero diamond price is
            // charged from fight money, and if both are 0 nothing happens.
            if (BuyThingsCountMoney(RolesDataManager.rolesDataManager.mercenaryData[Id].BuyGold, true))
            {
                Shop_Mercenary_MercenaryObj[Id].GetComponent<ThingsInfo>().BuyBtn.SetActive(false);
                Shop_Mercenary_MercenaryObj[Id].GetComponent<ThingsInfo>().EquipmentBtn.SetActive(true);
                RolesDataManager.rolesDataManager.SaveMercenaryIsBuy(Id);

                BuyThingsShowNote();

                // Only the gold purchase advances the tutorial, from step 0 to 1, swapping hints
                // and saving the new step.
                if (FreshGuideID == 0)
                {
                    FreshGuide_Buttons[0].SetActive(false);
                    FreshGuideID = 1;
                    FreshGuide_Buttons[1].SetActive(true);
                    PlayerState.playerState.FreshGuidId = FreshGuideID;
					PlayerState.playerState.CurDataSave();

                }
            }
        }
        else if (RolesDataManager.rolesDataManager.mercenaryData[Id].BuyDiamond != 0)
        {
            if (BuyThingsCountMoney(RolesDataManager.rolesDataManager.mercenaryData[Id].BuyDiamond, false))
            {
                Shop_Mercenary_MercenaryObj[Id].GetComponent<ThingsInfo>().BuyBtn.SetActive(false);
                Shop_Mercenary_MercenaryObj[Id].GetComponent<ThingsInfo>().EquipmentBtn.SetActive(true);
                RolesDataManager.rolesDataManager.SaveMercenaryIsBuy(Id);

                BuyThingsShowNote();
            }
        }
    }

    public void EquipmentMercenary(int Id)
    {
        //保存数据
        PlayerState.playerState.MercenaryNum++;
        // The count is raised first and rolled back when it passes 3, so at most three mercenaries
        // are equipped. Example: at 3 it goes to 4, back to 3, and the card stays on its Equip
        // button.
        if (PlayerState.playerState.MercenaryNum > 3)
        {
            PlayerState.playerState.MercenaryNum--;
        }
        else
        {
			EquipThingsShowNote();
            PlayerState.playerState.MercenaryIdArray.Add(Id);

            Shop_Mercenary_MercenaryObj[Id].GetComponent<ThingsInfo>().EquipmentBtn.SetActive(false);
            Shop_Mercenary_MercenaryObj[Id].GetComponent<ThingsInfo>().EquipedBtn.SetActive(true);
            // Equipping at step 1 advances the tutorial to step 2; the step is persisted by the
            // save at the end.
            if (FreshGuideID == 1)
            {
                FreshGuide_Buttons[1].SetActive(false);
                FreshGuideID = 2;
                FreshGuide_Buttons[2].SetActive(true);
                PlayerState.playerState.FreshGuidId = FreshGuideID;
            }



        }
        PlayerState.playerState.CurDataSave();
    }

    public void TakeOffMercenary(int Id)
    {
        // The count always drops by one, and Remove takes out the first matching id in the list.
        PlayerState.playerState.MercenaryNum--;
        PlayerState.playerState.MercenaryIdArray.Remove(Id);

        Shop_Mercenary_MercenaryObj[Id].GetComponent<ThingsInfo>().EquipmentBtn.SetActive(true);
        Shop_Mercenary_MercenaryObj[Id].GetComponent<ThingsInfo>().EquipedBtn.SetActive(false);
        UnEquipmentMercenaryShowNote();
        PlayerState.playerState.CurDataSave();
    }

    public void BuyThingsShowNote()
    {
        // All four note methods restart the same alpha tween, so a new message replaces one that
        // is still fading.
        Shop_NoteLabel.text = "Purchase Succeeded";
        Shop_NoteLabel.GetComponent<TweenAlpha>().ResetToBeginning();
        Shop_NoteLabel.GetComponent<TweenAlpha>().PlayForward();
    }

    public void EquipThingsShowNote()
    {
        Shop_NoteLabel.text = "Equipped";
        Shop_NoteLabel.GetComponent<TweenAlpha>().ResetToBeginning();
        Shop_NoteLabel.GetComponent<TweenAlpha>().PlayForward();
    }

    public void UnEquipmentMercenaryShowNote()
    {
        Shop_NoteLabel.text = "Unequip";
        Shop_NoteLabel.GetComponent<TweenAlpha>().ResetToBeginning();
        Shop_NoteLabel.GetComponent<TweenAlpha>().PlayForward();
    }

    public void DontHaveEnoghMoney()
    {
        Shop_NoteLabel.text = "Don't have enough money";
        Shop_NoteLabel.GetComponent<TweenAlpha>().ResetToBeginning();
        Shop_NoteLabel.GetComponent<TweenAlpha>().PlayForward();
    }

    public void SetGoldAdd(int gold)
    {
        PlayerState.playerState.GoldNum += gold;
        // Only an upper limit of 9999999 is enforced; spending passes a negative amount and
        // callers check the balance first.
        if (PlayerState.playerState.GoldNum > 9999999)
        {
            PlayerState.playerState.GoldNum = 9999999;
        }
        GoldLabel.text = PlayerState.playerState.GoldNum.ToString();
    }

    public void SetFightMoneyAdd(int money)
    {
        PlayerState.playerState.FightMoneyNum += money;
        if (PlayerState.playerState.FightMoneyNum > 9999999)
        {
            PlayerState.playerState.FightMoneyNum = 9999999;
        }
        FightMoneyLabel.text = PlayerState.playerState.FightMoneyNum.ToString();
    }

    public void InitChooseLevelInterfaceChapter()
    {

        // Chapters 1 and 2 slide the map to x = -1290 × chapter and show the left arrow; chapter 3
        // also hides the right arrow; chapter 0 leaves the map where it is.
        if (ChooseLevel_CurLevelChapterId > 0 && ChooseLevel_CurLevelChapterId < 3)
        {
            // Each slide starts from the current position, so a new slide continues from wherever
            // an unfinished one stopped.
            ChooseLevel_LevelFatherObj.GetComponent<TweenPosition>().from = ChooseLevel_LevelFatherObj.transform.localPosition;
            ChooseLevel_LevelFatherObj.GetComponent<TweenPosition>().to = new Vector3(-1290 * ChooseLevel_CurLevelChapterId, 0f, 0f);
            ChooseLevel_LevelFatherObj.GetComponent<TweenPosition>().ResetToBeginning();
            ChooseLevel_LevelFatherObj.GetComponent<TweenPosition>().PlayForward();
            ChooseLevel_LeftArrowBtn.SetActive(true);
        }
        else if (ChooseLevel_CurLevelChapterId == 3)
        {
            ChooseLevel_LevelFatherObj.GetComponent<TweenPosition>().from = ChooseLevel_LevelFatherObj.transform.localPosition;
            ChooseLevel_LevelFatherObj.GetComponent<TweenPosition>().to = new Vector3(-1290 * ChooseLevel_CurLevelChapterId, 0f, 0f);
            ChooseLevel_LevelFatherObj.GetComponent<TweenPosition>().ResetToBeginning();
            ChooseLevel_LevelFatherObj.GetComponent<TweenPosition>().PlayForward();
            ChooseLevel_LeftArrowBtn.SetActive(true);
            ChooseLevel_RightArrowBtn.SetActive(false);
        }
        
    }

    public void ChooseLevelInterfaceLeftArrowBtn()
    {
       
        // The left arrow raises the chapter toward 3 and slides the map further left; going from 1
        // to 2 targets x = -2580. At chapter 3 the right arrow is hidden.
        if (ChooseLevel_CurLevelChapterId < 3)
        {
            ChooseLevel_CurLevelChapterId++;
            ChooseLevel_LeftArrowBtn.SetActive(true);
            ChooseLevel_LevelFatherObj.GetComponent<TweenPosition>().from = ChooseLevel_LevelFatherObj.transform.localPosition;
            ChooseLevel_LevelFatherObj.GetComponent<TweenPosition>().to = new Vector3(-1290 * ChooseLevel_CurLevelChapterId, 0f, 0f);
            ChooseLevel_LevelFatherObj.GetComponent<TweenPosition>().ResetToBeginning();
            ChooseLevel_LevelFatherObj.GetComponent<TweenPosition>().PlayForward();
        }
        if (ChooseLevel_CurLevelChapterId == 3)
        {
            ChooseLevel_RightArrowBtn.SetActive(false);
        }
       
    }

    public void ChooseLevelInterfaceRightArrowBtn()
    {
        
            
        // The right arrow lowers the chapter toward 0 and slides the map back; at chapter 0 the
        // left arrow is hidden.
        if (ChooseLevel_CurLevelChapterId > 0)
        {
            ChooseLevel_CurLevelChapterId--;
            ChooseLevel_RightArrowBtn.SetActive(true);
            ChooseLevel_LevelFatherObj.GetComponent<TweenPosition>().from = ChooseLevel_LevelFatherObj.transform.localPosition;
            ChooseLevel_LevelFatherObj.GetComponent<TweenPosition>().to = new Vector3(-1290 * ChooseLevel_CurLevelChapterId, 0f, 0f);
            ChooseLevel_LevelFatherObj.GetComponent<TweenPosition>().ResetToBeginning();
            ChooseLevel_LevelFatherObj.GetComponent<TweenPosition>().PlayForward();
        }
        if (ChooseLevel_CurLevelChapterId == 0)
        {
            ChooseLevel_LeftArrowBtn.SetActive(false);
        }
   
    }

    //打完关卡后数据结算
    public void PassLevelDataSettlement(int StarNum)
    {
        // The best star count is kept, but the stars lit on the map are this run's; sprites are
        // three per level, so level 4 with 2 stars lights sprites 12 and 13.
        if (GunDataManager.gunDataManager.levelData[ChooseLevel_CueLevelId].StarNum < StarNum)
        {
            GunDataManager.gunDataManager.levelData[ChooseLevel_CueLevelId].StarNum = StarNum;
        }
        for (int i = 0; i < StarNum; i++)
        {
            ChooseLevel_LevelStar[ChooseLevel_CueLevelId * 3 + i].spriteName = "star";
            ChooseLevel_LevelStar[ChooseLevel_CueLevelId * 3 + i].MakePixelPerfect();

        }

        if (ChooseLevel_CueLevelId != GunDataManager.gunDataManager.levelData.Length)
        {
            // Unlocking follows the level's position in its six-level chapter: positions 0, 1 and
            // 3 open the next level; 2 opens the next and the one three ahead, so level 8 opens 9
            // and 11; 4 opens the one two ahead when it exists, so level 10 opens 12; 5 opens
            // nothing.
            int OneChapterLevelnum = ChooseLevel_CueLevelId % 6;
            

            //解锁关卡
            if (OneChapterLevelnum == 2)
            {
                // An IsLock of 1 marks a level as playable, which is what ChooseLevelBtn checks.
                GunDataManager.gunDataManager.levelData[ChooseLevel_CueLevelId + 1].IsLock = 1;
                ChooseLevel_LockObjArray[ChooseLevel_CueLevelId + 1].SetActive(false);
                GunDataManager.gunDataManager.levelData[ChooseLevel_CueLevelId + 3].IsLock = 1;
                ChooseLevel_LockObjArray[ChooseLevel_CueLevelId + 3].SetActive(false);
            }
            else if (OneChapterLevelnum == 4)
            {
                if (ChooseLevel_CueLevelId < GunDataManager.gunDataManager.levelData.Length - 2)
                {
                    GunDataManager.gunDataManager.levelData[ChooseLevel_CueLevelId + 2].IsLock = 1;
                    ChooseLevel_LockObjArray[ChooseLevel_CueLevelId + 2].SetActive(false);
                }
            }
            else if (OneChapterLevelnum == 0 || OneChapterLevelnum == 1 || OneChapterLevelnum == 3)
            {
                
                    GunDataManager.gunDataManager.levelData[ChooseLevel_CueLevelId + 1].IsLock = 1;
                    ChooseLevel_LockObjArray[ChooseLevel_CueLevelId + 1].SetActive(false);
            }
        }

        // Unlocks are saved first; then the level's Exp, gold and fight money are added, the rank
        // is rechecked and player data saved.
        PlayerState.playerState.LevelDataSave();


        PlayerState.playerState.Exp += GunDataManager.gunDataManager.levelData[ChooseLevel_CueLevelId].Exp;
        SetGoldAdd(GunDataManager.gunDataManager.levelData[ChooseLevel_CueLevelId].Gold);
        SetFightMoneyAdd(GunDataManager.gunDataManager.levelData[ChooseLevel_CueLevelId].FightMoney);

        SetMilitaryRank();

        PlayerState.playerState.CurDataSave();

    }

    public string LevelRequirement(int Id, int num)
    {
        // Maps a requirement type to its text with num inserted where it applies; any id that
        // matches none of the types reads "Kill all".
        if (Id == (int)RequirementData.ReleaseGrenade)
        {
            return "Use " + num + " grenade";
        }
        if (Id == (int)RequirementData.ReleaseRocket)
        {
            return "Use " + num + " bazooka";
        }
        if (Id == (int)RequirementData.UseMedicalKit)
        {
            return "Use " + num + " medical kit";
        }
        if (Id == (int)RequirementData.KillContinuously)
        {
            return "Kill "+num+" enemies continuously";
        }
        if (Id == (int)RequirementData.HeadShot)
        {
            return "Headshot " + num + " times";
        }
        if (Id == (int)RequirementData.HealthPoint)
        {
            return "Finish the mission with at least " + num + "% health point";
        }
        if (Id == (int)RequirementData.DestroyUnmannedPlane)
        {
            return "Destroy an unmanned plane";
        }
        if (Id == (int)RequirementData.DestroyRobot)
        {
            return "Destroy a robot";
        }
        if (Id == (int)RequirementData.EquipTwoMercenaries)
        {
            return "Equip two mercenaries";
        }
        if (Id == (int)RequirementData.TimeLimit)
        {
            return "Finish the mission in "+num+" minutes";
        }
        return "Kill all";
    }

    //选取关卡
    public void ChooseLevelBtn(int levelId)
    {
        // Only levels with IsLock == 1 open the start panel; a tap on any other level does
        // nothing.
        if (GunDataManager.gunDataManager.levelData[levelId].IsLock == 1)
        {
            //要求1
            ChooseLevel_Requirement1.text = LevelRequirement(GunDataManager.gunDataManager.levelData[levelId].RequirementOne,
                GunDataManager.gunDataManager.levelData[levelId].RequirementOneNum);
            //要求2
            ChooseLevel_REquirement2.text = LevelRequirement(GunDataManager.gunDataManager.levelData[levelId].RequirementTwo,
                GunDataManager.gunDataManager.levelData[levelId].RequirementTwoNum);
            //Reward
            ChooseLevel_StartGame_Tile.text = ChooseLevel_LevelNameLabel[levelId].text;
            // The reward label shows the level's gold reward.
            ChooseLevel_StartGame_Reward.text = GunDataManager.gunDataManager.levelData[levelId].Gold.ToString();

            //推荐武器
            for (int i = 0; i < ChooseLevel_StartGame_Recommond.Length; i++)
            {
                // Only the recommended-gun marker whose index equals the level's GunId stays
                // visible.
                if (i == GunDataManager.gunDataManager.levelData[levelId].GunId)
                {
                    ChooseLevel_StartGame_Recommond[i].SetActive(true);
                }
                else
                {
                    ChooseLevel_StartGame_Recommond[i].SetActive(false);
                }
            }
            ChooseLevel_StartGameInterface.SetActive(true);
            // Remembered so the start button, scene loading and the recommended-gun jump all use
            // this level.
            ChooseLevel_CueLevelId = levelId;

            // Picking a playable level at tutorial step 3 advances it to step 4 and saves.
            if (FreshGuideID == 3)
            {
                FreshGuide_Buttons[3].SetActive(false);
                FreshGuideID = 4;
                FreshGuide_Buttons[4].SetActive(true);
                PlayerState.playerState.FreshGuidId = FreshGuideID;
                PlayerState.playerState.CurDataSave();

            }
        }
    }

    public void ChooseLevelRecommondGun()
    {
        // Opens the gun tab and then sets the scroll, which has to come after
        // ShopInterfaceOptionsBtnFun because that resets it to 0. The value is GunId / 20, so gun
        // 10 gives 0.5.
        ChooseLevelInterface.SetActive(false);
        ShopInterface.SetActive(true);
        ShopInterfaceOptionsBtnFun(0);
        Shop_ScrollBar.GetComponent<UIScrollBar>().value = GunDataManager.gunDataManager.levelData[ChooseLevel_CueLevelId].GunId/20f;
        
    }

    //开始按钮
    public void StartGameBtn()
    {
        // Closes the curtains, sliding them from their current positions to -230 and 145, and
        // saves the chapter; ChangeInterfaceLoadingFun does the actual loading.
        ChooseLevel_ChangePanel.SetActive(true);
        ChooseLevel_ChangeTextureLeft.GetComponent<TweenPosition>().from = ChooseLevel_ChangeTextureLeft.transform.localPosition;
        ChooseLevel_ChangeTextureLeft.GetComponent<TweenPosition>().to = new Vector3(-230f, 0f, 0f);
        ChooseLevel_ChangeTextureRight.GetComponent<TweenPosition>().from = ChooseLevel_ChangeTextureRight.transform.localPosition;
        ChooseLevel_ChangeTextureRight.GetComponent<TweenPosition>().to = new Vector3(145f, 0f, 0f);
        ChooseLevel_ChangeTextureLeft.GetComponent<TweenPosition>().ResetToBeginning();
        ChooseLevel_ChangeTextureLeft.GetComponent<TweenPosition>().PlayForward();
        ChooseLevel_ChangeTextureRight.GetComponent<TweenPosition>().ResetToBeginning();
        ChooseLevel_ChangeTextureRight.GetComponent<TweenPosition>().PlayForward();
        PlayerState.playerState.curChapterId = ChooseLevel_CurLevelChapterId;
        PlayerState.playerState.CurDataSave();

        // At the last tutorial step the overlay is hidden; FreshGuideID stays at 4.
        if (FreshGuideID == 4)
        {
            FreshGuide_Buttons[4].SetActive(false);
            FreshGuideInterface.SetActive(false);
            PlayerState.playerState.FreshGuidId = FreshGuideID;
            PlayerState.playerState.CurDataSave();
        }
    }

    //开始场景加载
    public void ChangeInterfaceLoadingFun()
    {
        // Build index is the level id plus one, so level 0 loads scene 1; CurLevelID is recorded
        // first because Start reads it back on return.
        ChooseLevel_ChangeLoadingObj.SetActive(true);
        Is_Loading = true;
        PlayerState.playerState.CurLevelID = ChooseLevel_CueLevelId;
        Application.LoadLevel(ChooseLevel_CueLevelId + 1);
    }

    //退出游戏开始界面选关
    public void CloseStartGameInterface()
    {
        ChooseLevel_StartGameInterface.SetActive(false);
    }

    public void ToShopInterface()
    {
        ChooseLevelInterface.SetActive(false);
        ShopInterface.SetActive(true);
        // Steps 0 to 2 take place in shop tab 2, so opening the shop at those steps forces that
        // tab and shows the current hint.
        if (FreshGuideID <= 2 && FreshGuideID >= 0)
        {
            ShopInterfaceOptionsBtnFun(2);
            FreshGuideInterface.SetActive(true);
            FreshGuide_Buttons[FreshGuideID].SetActive(true);
        }
    }

    public void ToChooseLevelInterface()
    {
        ShopInterface.SetActive(false);
        ChooseLevelInterface.SetActive(true);
        // Leaving the shop at step 2 advances the tutorial to step 3 and shows the map hint.
        if (FreshGuideID == 2)
        {
            FreshGuideInterface.SetActive(true);
            FreshGuide_Buttons[2].SetActive(false);
            FreshGuideID = 3;
            FreshGuide_Buttons[3].SetActive(true);
            PlayerState.playerState.FreshGuidId = FreshGuideID;
            PlayerState.playerState.CurDataSave();
        }
    }

    public void ToShopBankInterface()
    {
        ChooseLevelInterface.SetActive(false);
        ShopInterface.SetActive(true);
        // Tab 3 is also where failed purchases send the player.
        ShopInterfaceOptionsBtnFun(3);
    }

    public void SetLogoTex()
    {
        LogoTex.SetActive(true);
        LogoObj.GetComponent<TweenScale>().ResetToBeginning();
        LogoObj.GetComponent<TweenScale>().PlayForward();
    }

    public void ShowSparks()
    {
        // Shows the sparks, plays the guide animation and shows the logo 0.4 seconds later through
        // Invoke by name.
        SparksEffect.SetActive(true);
        GuideObj.GetComponent<Animation>().Play("GuideAnim");
        Invoke("SetLogoTex",0.4f);
    }

    public void StartLogoAnim()
    {
        // Shows every guide button, plays guide sound 5 and starts the logo sequence.
        for (int i = 0; i < Guide_AllBtn.Length; i++)
        {
            Guide_AllBtn[i].SetActive(true);
        }
        GuideAudio[5].Play();
        StartCoroutine("ShowLogoAnim");
    }

    public IEnumerator ShowLogoAnim()
    {
        LogoObj.GetComponent<Animation>().Play("LogoAnim1");
        // The wait uses the length of GuideAnim on GuideObj, not LogoAnim1, before Update starts
        // the bullet logo fill.
        yield return new WaitForSeconds(GuideObj.GetComponent<Animation>()["GuideAnim"].length);
        Is_BulletLogoTime = true;
    }

    public void GuideInterfacePlayBtn()
    {
        // At step -1 the play button loads scene 25 as the tutorial level with CurLevelID 0, marks
        // step 0 and saves; other steps repeat the panel choice made in Start.
        if (FreshGuideID == -1)
        {
            ChooseLevel_ChangeLoadingObj.SetActive(true);
            Is_Loading = true;
            FreshGuideID = 0;
            PlayerState.playerState.CurLevelID = 0;
            Application.LoadLevel(25);
            PlayerState.playerState.FreshGuidId = FreshGuideID;
            PlayerState.playerState.CurDataSave();
        }
        else
        {
            if (FreshGuideID == 0)
            {
                ChooseLevelInterface.SetActive(false);
                GuideObj.SetActive(false);
                ShopInterface.SetActive(true);
                ShopInterfaceOptionsBtnFun(2);
                FreshGuideInterface.SetActive(true);
                FreshGuide_Buttons[0].SetActive(true);
                PlayerState.playerState.CurDataSave();
            }
            else if (FreshGuideID == 3)
            {
                GuideObj.SetActive(false);
                ChooseLevelInterface.SetActive(true);
                FreshGuideInterface.SetActive(true);
                FreshGuide_Buttons[FreshGuideID].SetActive(true);
            }
            else
            {
                GuideObj.SetActive(false);
                AssetsObj.SetActive(true);
                MilitaryRankObj.SetActive(true);
                ChooseLevelInterface.SetActive(true);
            }
        }
        // On Android the banner ad is closed whichever branch ran.
        if (Application.platform == RuntimePlatform.Android)
        { Adunion4Unity.Instance.closeBannerAd(); }
    }

    public void GuideAudioPlay(int i)
    {
        GuideAudio[i].Play();
    }

    IEnumerator GuidInterfaceAnim()
    {
		// Intro sequence: sound 4, then after one second Nan3 slides in with sound 0, and 0.2
		// seconds later Nan2 slides in with the same sound.
		GuideAudio[4].Play();
        yield return new WaitForSeconds(1f);
        Guide_Nan3Obj.GetComponent<TweenPosition>().ResetToBeginning();
        Guide_Nan3Obj.GetComponent<TweenPosition>().PlayForward();
        GuideAudio[0].Play();
        yield return new WaitForSeconds(0.2f);
        Guide_Nan2Obj.GetComponent<TweenPosition>().ResetToBeginning();
        Guide_Nan2Obj.GetComponent<TweenPosition>().PlayForward();
        GuideAudio[0].Play();
    }

    public void OpenChooseLevelLibao()
    {
        // Libao2 visibility is one of the conditions the Escape handler checks; the first gift
        // panel is not checked there.
        ChooseLevel_Libao.SetActive(true);
    }

    public void CloseChooseLevelLibao()
    {
        ChooseLevel_Libao.SetActive(false);
    }

    public void OpenChooseLevelLibao2()
    {
        ChooseLevel_Libao2.SetActive(true);
    }

    public void CloseChooseLevelLibao2()
    {
        ChooseLevel_Libao2.SetActive(false);
    }

    //商城购买
    public void ShopBankBuyBtn(int id)
    {
        // Ids 0 to 5 request charge item id + 1 on Android and only print elsewhere; 6 exchanges a
        // gift when one is available; 7 requests a free key when a gift is available; other ids do
        // nothing.
        if (id == 0)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                PaymentSDK.getInstance.doCharge(1);
            }
            else
            {
                print("1");
            }
        }
        else if (id == 1)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                PaymentSDK.getInstance.doCharge(2);
            }
            else
            {
                print("2");
            }
        }
        else if (id == 2)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                PaymentSDK.getInstance.doCharge(3);
            }
            else
            {
                print("3");
            }
        }
        else if (id == 3)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                PaymentSDK.getInstance.doCharge(4);
            }
            else
            {
                print("4");
            }
        }
        else if (id == 4)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                PaymentSDK.getInstance.doCharge(5);
            }
            else
            {
                print("5");
            }
        }
        else if (id == 5)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                PaymentSDK.getInstance.doCharge(6);
            }
            else
            {
                print("6");
            }
        }
        else if(id == 6)
        {

            // Ids 6 and 7 query the payment singleton on every platform, not just Android.
            if (PaymentSDK.getInstance.haveGift())
            {
                PaymentSDK.getInstance.startExchangeGift(7);
            }
            else
            {
                print("7");
            }
        }
        else if(id == 7)
        {
            if (PaymentSDK.getInstance.haveGift())
            {
                PaymentSDK.getInstance.startGetFreeKey(7);
            }
        }
    }

    public void BackToMainManu()
    {
        // Returns to the guide screen by hiding the map, assets and rank bar.
        ChooseLevelInterface.SetActive(false);
        AssetsObj.SetActive(false);
        MilitaryRankObj.SetActive(false);
        GuideObj.SetActive(true);
        // The intro animation plays here only if Start did not already play it in this scene.
        if (Is_ChangeLevel)
        {
            Is_ChangeLevel = false; //不加载场景，节约时间
            StartCoroutine("GuidInterfaceAnim");
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android a banner ad is shown on the guide screen, which GuideInterfacePlayBtn
            // later closes.
            Adunion4Unity.Instance.showBannerAd(7);
        }
}
}
