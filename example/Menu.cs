// Level 0, the menu scene: PlayerState, the config managers and UIManager with its widgets, one shop
// entry per config row, with the inspector values that the scene holds.
using UnityEngine;

public static class Menu
{
    /// <summary>
    /// Makes a UILabel child under parent with the given text; every text in the menu passes
    /// through here.
    /// </summary>
    static UILabel Label(string name, Transform parent, string text)
    {
        UILabel label = Scene.Make<UILabel>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Each button starts inactive through Scene.Hidden, with a child named "Label" that carries
    /// its caption, so none shows until something activates it.
    /// </summary>
    static GameObject Button(string name, Transform parent, string text)
    {
        GameObject button = Scene.Hidden(Scene.Make(name, parent));
        Label("Label", button.transform, text);
        return button;
    }

    /// <summary>
    /// Makes a child carrying a TweenPosition; callers keep only its gameObject.
    /// </summary>
    static TweenPosition Slide(string name, Transform parent)
    {
        return Scene.Make<TweenPosition>(name, parent);
    }

    /// <summary>
    /// Builds one shop row: a ThingsInfo with its id, part and tag, three inactive buttons (Buy,
    /// Equip, Equipped) and an empty "Price" label.
    /// </summary>
    static ThingsInfo Thing(string name, Transform grid, int id, int part, string tag)
    {
        ThingsInfo info = Scene.Make<ThingsInfo>(name, grid);
        info.tag = tag;
        info.Id = id;
        info.Part = part;
        info.BuyBtn = Button("Buy", info.transform, "Buy");
        info.EquipmentBtn = Button("Equip", info.transform, "Equip");
        info.EquipedBtn = Button("Equipped", info.transform, "Equipped");
        info.Gold = Label("Price", info.transform, "");
        return info;
    }

    /// <summary>
    /// Array sizes for the scene: 21 guns (also the number of Recommend slots), 24 levels, 8
    /// equipments and 3 mercenaries.
    /// </summary>
    const int Guns = 21, Levels = 24, Equipments = 8, Mercenaries = 3;

    /// <summary>
    /// Creates three roots, PlayerState, DataManager and UI Root, which stay asleep until
    /// Scene.Wake; Program.Build calls Wake after this, and Select.Build reuses this method before
    /// adding its own roots.
    /// </summary>
    public static void Build()
    {
        PlayerState player = Scene.Make<PlayerState>("PlayerState", null);
        player.FreshGuidId = -1;
        player.Is_Once = true;
        player.MedicineNum = 1;
        player.RocketNum = 1;
        // Four equipment slots, each starting at -1.
        player.EquipmentsId = new int[] { -1, -1, -1, -1 };
        // A single root carries both GunDataManager and RolesDataManager.
        Scene.Make("DataManager", null, typeof(GunDataManager), typeof(RolesDataManager));

        Transform root = Scene.Make("UI Root", null).transform;
        // UIManager sits on the UI Root itself, so every widget below is a descendant of the
        // object that holds the references.
        UIManager ui = root.gameObject.AddComponent<UIManager>();
        ui.BuythingsMoneyAudio = Scene.Make<AudioSource>("BuyAudio", root);
        // Six sources, named GuideAudio0 to GuideAudio5.
        ui.GuideAudio = Scene.Many("GuideAudio", root, 6, Scene.Make<AudioSource>);

        // The title.
        ui.GuideObj = Scene.Make("Guide", root, typeof(Animation));
        // Sets the length of the Animation state named "GuideAnim" to 2 seconds.
        ui.GuideObj.GetComponent<Animation>()["GuideAnim"].length = 2f;
        Transform title = ui.GuideObj.transform;
        ui.LogoObj = Scene.Make("Logo", title, typeof(Animation), typeof(TweenScale));
        ui.LogoTex = Scene.Hidden(Scene.Make("LogoTex", title));
        ui.SparksEffect = Scene.Hidden(Scene.Make("Sparks", title));
        ui.ElectorEffect = Scene.Hidden(Scene.Make("Elector", title));
        ui.BulletLogoTex = Scene.Make<UITexture>("BulletLogo", title);
        // The bullet logo starts with nothing filled.
        ui.BulletLogoTex.fillAmount = 0f;
        ui.Guide_Nan3Obj = Slide("Nan3", title).gameObject;
        ui.Guide_Nan2Obj = Slide("Nan2", title).gameObject;
        // The PLAY button is the array's only entry and, like every button made by Button, starts
        // hidden.
        ui.Guide_AllBtn = new GameObject[] { Button("Play", title, "PLAY") };

        // Assets and rank.
        ui.AssetsObj = Scene.Hidden(Scene.Make("Assets", root));
        ui.GoldLabel = Label("Gold", ui.AssetsObj.transform, "0");
        ui.FightMoneyLabel = Label("FightMoney", ui.AssetsObj.transform, "0");
        ui.MilitaryRankObj = Scene.Hidden(Scene.Make("MilitaryRank", root));
        Transform rank = ui.MilitaryRankObj.transform;
        ui.MR_MilitaryRankLabel = Label("Level", rank, "");
        // Two sprites, named RankSprite0 and RankSprite1.
        ui.MR_MilitaryRankSpt = Scene.Many("RankSprite", rank, 2, Scene.Make<UISprite>);
        ui.MR_ExpSpt = Scene.Make<UISprite>("Exp", rank);

        // The shop.
        ui.ShopInterface = Scene.Hidden(Scene.Make("Shop", root));
        Transform shop = ui.ShopInterface.transform;
        ui.Shop_OptionsBtns = Scene.Many("Option", shop, 4, (n, p) => Scene.Make(n, p));
        ui.Shop_OptionsBtnMark = Scene.Make("OptionMark", shop);
        ui.Shop_ThingsView = Scene.Many("View", shop, 4, (n, p) => Scene.Make(n, p));
        // Each view gets a child named "Grid", which the item loops below look up by that name, so
        // renaming it breaks them. Only view 0 stays active, so the shop opens on it.
        foreach (GameObject view in ui.Shop_ThingsView)
        {
            Scene.Make<UIGrid>("Grid", view.transform);
            if (view != ui.Shop_ThingsView[0]) view.SetActive(false);
        }
        ui.Shop_ScrollBar = Scene.Make<UIScrollBar>("ScrollBar", shop).gameObject;
        // Five type tabs, Type0 to Type4.
        ui.Shop_TypeBtns = Scene.Many("Type", shop, 5, (n, p) => Scene.Make(n, p));
        // The type tabs open on the gun tab's texts.
        string[] types = { "ASSAULT RIFLE", "SUBMACHINE GUN", "SNIPER RIFLE", "SHOTGUN" };
        ui.Shop_TypeBtnLabel = new UILabel[4];
        // Only the first four tabs' labels are kept in Shop_TypeBtnLabel; the fifth gets an "ALL"
        // label that nothing stores.
        for (int i = 0; i < 4; i++) ui.Shop_TypeBtnLabel[i] = Label("Label", ui.Shop_TypeBtns[i].transform, types[i]);
        Label("Label", ui.Shop_TypeBtns[4].transform, "ALL");
        ui.Shop_TypeBtnMark = Scene.Make("TypeMark", shop);
        ui.Shop_NoteLabel = Label("Note", shop, "");
        // The note fades from fully opaque to fully transparent over 2 seconds.
        TweenAlpha fade = ui.Shop_NoteLabel.gameObject.AddComponent<TweenAlpha>();
        fade.from = 1f;
        fade.to = 0f;
        fade.duration = 2f;

        Transform gunGrid = ui.Shop_ThingsView[0].transform.Find("Grid");
        ui.Shop_GunsObj = new GameObject[Guns];
        for (int i = 0; i < ui.Shop_GunsObj.Length; i++)
        {
            // GunId equals the slot index, 0 to 20, and GunInfoObj points back to the gun's own
            // object.
            GunInfo info = Scene.Make<GunInfo>("Gun" + i, gunGrid);
            info.GunId = i;
            info.GunInfoObj = info.gameObject;
            info.GunTexture = Scene.Make<UITexture>("Texture", info.transform);
            info.Name = Label("Name", info.transform, "");
            info.Damage = Label("Damage", info.transform, "");
            info.Size = Label("Size", info.transform, "");
            info.Rate = Label("Rate", info.transform, "");
            info.ReloadSpeed = Label("ReloadSpeed", info.transform, "");
            info.BuyGold = Label("Price", info.transform, "");
            info.BuyBtn = Button("Buy", info.transform, "Buy");
            info.EquipmentBtn = Button("Equip", info.transform, "Equip");
            info.EquipedBtn = Button("Equipped", info.transform, "Equipped");
            ui.Shop_GunsObj[i] = info.gameObject;
        }

        // View 1 holds the props: three supplies tagged "Type0", followed by the equipments.
        Transform propGrid = ui.Shop_ThingsView[1].transform.Find("Grid");
        string[] supplies = { "Medkit", "Grenade", "Rocket" };
        ui.Shop_Prop_SupplyNumLabel = new UILabel[3];
        ui.Shop_Prop_SupplyPriceLabel = new UILabel[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject supply = Scene.Make(supplies[i], propGrid);
            supply.tag = "Type0";
            ui.Shop_Prop_SupplyNumLabel[i] = Label("Num", supply.transform, "");
            ui.Shop_Prop_SupplyPriceLabel[i] = Label("Price", supply.transform, "");
        }
        ui.Shop_Prop_EquipmentObj = new GameObject[Equipments];
        for (int i = 0; i < ui.Shop_Prop_EquipmentObj.Length; i++)
            ui.Shop_Prop_EquipmentObj[i] = Thing("Equipment" + i, propGrid, i, i % 4, "Type1").gameObject;
        Transform mercenaryGrid = ui.Shop_ThingsView[2].transform.Find("Grid");
        ui.Shop_Mercenary_MercenaryObj = new GameObject[Mercenaries];
        for (int i = 0; i < ui.Shop_Mercenary_MercenaryObj.Length; i++)
            ui.Shop_Mercenary_MercenaryObj[i] = Thing("Mercenary" + i, mercenaryGrid, i, 0, "Type" + i).gameObject;

        // Getting and equipping a gun.
        ui.GetGunInterface = Scene.Hidden(Scene.Make("GetGun", root));
        Transform getGun = ui.GetGunInterface.transform;
        ui.GetGunEffect = Scene.Hidden(Scene.Make("Effect", getGun));
        ui.GetGun_GunName = Label("GunName", getGun, "");
        ui.GetGun_GunInfoObj = Scene.Make<TweenScale>("GunInfo", getGun).gameObject;
        ui.GetGun_DoneBtn = Button("Done", getGun, "Done");
        ui.EquipmentGunInterface = Scene.Hidden(Scene.Make("EquipmentGun", root));
        Transform equip = ui.EquipmentGunInterface.transform;
        ui.EquipmentGun_ChoseGun = Scene.Make<UITexture>("ChoseGun", equip);
        ui.EquipmentGun_MainGun = Scene.Make<UITexture>("MainGun", equip);
        ui.EquipmentGun_SecondGun = Scene.Make<UITexture>("SecondGun", equip);

        // Level select.
        ui.ChooseLevelInterface = Scene.Hidden(Scene.Make("ChooseLevel", root));
        Transform choose = ui.ChooseLevelInterface.transform;
        ui.ChooseLevel_LevelFatherObj = Slide("Levels", choose).gameObject;
        // The left arrow starts hidden and the right arrow visible.
        ui.ChooseLevel_LeftArrowBtn = Scene.Hidden(Scene.Make("LeftArrow", choose));
        ui.ChooseLevel_RightArrowBtn = Scene.Make("RightArrow", choose);
        ui.ChooseLevel_LockObjArray = new GameObject[Levels];
        ui.ChooseLevel_LevelNameLabel = new UILabel[Levels];
        ui.ChooseLevel_LevelStar = new UISprite[Levels * 3];
        for (int i = 0; i < Levels; i++)
        {
            Transform level = Scene.Make("Level" + i, ui.ChooseLevel_LevelFatherObj.transform).transform;
            // Names run six per group: i=0 gives "1-1", i=7 gives "2-2" and i=23 gives "4-6".
            ui.ChooseLevel_LevelNameLabel[i] = Label("Name", level, (i / 6 + 1) + "-" + (i % 6 + 1));
            ui.ChooseLevel_LockObjArray[i] = Scene.Make("Lock", level);
            for (int j = 0; j < 3; j++)
            {
                // The stars are stored flat at i*3+j, so star 1 of level 2 sits at index 7. Every
                // star starts as "star_empty".
                ui.ChooseLevel_LevelStar[i * 3 + j] = Scene.Make<UISprite>("Star" + j, level);
                ui.ChooseLevel_LevelStar[i * 3 + j].spriteName = "star_empty";
            }
        }
        ui.ChooseLevel_StartGameInterface = Scene.Hidden(Scene.Make("StartGame", choose));
        Transform start = ui.ChooseLevel_StartGameInterface.transform;
        ui.ChooseLevel_Requirement1 = Label("Requirement1", start, "");
        ui.ChooseLevel_REquirement2 = Label("Requirement2", start, "");
        ui.ChooseLevel_StartGame_Tile = Label("Title", start, "");
        ui.ChooseLevel_StartGame_Reward = Label("Reward", start, "");
        // One hidden Recommend object per gun, 21 in all.
        ui.ChooseLevel_StartGame_Recommond = Scene.Many("Recommend", start, Guns, (n, p) => Scene.Hidden(Scene.Make(n, p)));
        ui.ChooseLevel_Libao = Scene.Hidden(Scene.Make("Libao", choose));
        ui.ChooseLevel_Libao2 = Scene.Hidden(Scene.Make("Libao2", choose));
        ui.ChooseLevel_ChangePanel = Scene.Hidden(Scene.Make("ChangePanel", root));
        ui.ChooseLevel_ChangeTextureLeft = Slide("Left", ui.ChooseLevel_ChangePanel.transform).gameObject;
        ui.ChooseLevel_ChangeTextureRight = Slide("Right", ui.ChooseLevel_ChangePanel.transform).gameObject;
        ui.ChooseLevel_ChangeLoadingObj = Scene.Hidden(Scene.Make("Loading", root));
        ui.ChooseLevel_ChangeLoadingQaun = Scene.Make("Ring", ui.ChooseLevel_ChangeLoadingObj.transform);

        // The menu guide.
        ui.FreshGuideInterface = Scene.Hidden(Scene.Make("FreshGuide", root));
        string[] steps = { "Buy a mercenary", "Equip the mercenary", "Go to level select", "Pick a level", "Start" };
        ui.FreshGuide_Buttons = new GameObject[steps.Length];
        // Five step buttons, Step0 to Step4, with the captions in list order.
        for (int i = 0; i < steps.Length; i++) ui.FreshGuide_Buttons[i] = Button("Step" + i, ui.FreshGuideInterface.transform, steps[i]);
    }
}
