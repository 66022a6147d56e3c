/*
 * Drives the title, menu guide, shop, level select and settlement through UIManager commands, then
 * checks UI state, printed show output, PlayerPrefs and the saved profile. Each test builds a save
 * folder with Host and runs the host on it. Many then run it again on the same folder, so the
 * assertions read what was loaded back from disk. Run turns capitalised commands into UIManager
 * clicks, and Menu adds the Play tap. The static accessors read the singletons of whichever run
 * came last, so checks after a second Host.Run see the reloaded state.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The menu jobs J1..J15 (JOBS.md), played through the example's level 0.
public class MenuTests
{
    static UIManager UI => UIManager.uiManager;
    static PlayerState Player => PlayerState.playerState;
    /// <summary>
    /// Gun, Equipment and Mercenary fetch the info component of the shop entry at that index in the
    /// current run's UI.
    /// </summary>
    static GunInfo Gun(int id) => UI.Shop_GunsObj[id].GetComponent<GunInfo>();
    static ThingsInfo Equipment(int id) => UI.Shop_Prop_EquipmentObj[id].GetComponent<ThingsInfo>();
    static ThingsInfo Mercenary(int id) => UI.Shop_Mercenary_MercenaryObj[id].GetComponent<ThingsInfo>();

    // Runs the host on the save; "Method [n]" stands for "click UIManager.Method [n]".
    static string Run(string save, params string[] commands)
    {
        // A command whose first character is upper case becomes a click; show, wait, key and the
        // like pass unchanged. An empty command fails on c[0].
        return Host.Run(save, commands.Select(c => char.IsUpper(c[0]) ? "click UIManager." + c : c).ToArray());
    }

    // Taps Play at the title first.
    static string Menu(string save, params string[] commands)
    {
        return Run(save, new[] { "GuideInterfacePlayBtn" }.Concat(commands).ToArray());
    }

    static void Shows(string output, params string[] lines)
    {
        foreach (string line in lines) Assert.Contains(line, output);
    }

    static int SavedGuideId(string save)
    {
        // Reads the 32-bit integer at byte offset 4 of CurPlayerData.dat in the machine's byte
        // order; the tests compare it with FreshGuidId values.
        return BitConverter.ToInt32(File.ReadAllBytes(Path.Combine(save, "CurPlayerData.dat")), 4);
    }

    [Fact]
    public void J1_StartShowsTheProfile()
    {
        // Exp 50 must still read Lv. 1, with rank sprite MR_0 and an experience bar 183 wide.
        string save = Host.Profile(5000, 30);
        Player.Exp = 50f;
        Player.CurDataSave();
        string shown = Menu(save, "show");
        Shows(shown, "UI Root/Assets/Gold: 5000", "UI Root/Assets/FightMoney: 30", "UI Root/MilitaryRank/Level: Lv. 1");
        Assert.Equal("MR_0", UI.MR_MilitaryRankSpt[0].spriteName);
        Assert.Equal(183, UI.MR_ExpSpt.width);
        Assert.Equal("x0", UI.Shop_Prop_SupplyNumLabel[1].text);
        // Gun 1 is unbought at 3500, gun 2 starts equipped, the third level is locked and the
        // first level has no star.
        Assert.Equal("3500", Gun(1).BuyGold.text);
        Assert.True(Gun(2).EquipedBtn.activeSelf && !Gun(2).BuyBtn.activeSelf);
        Assert.True(UI.ChooseLevel_LockObjArray[2].activeSelf);
        Assert.Equal("star_empty", UI.ChooseLevel_LevelStar[0].spriteName);
    }

    [Fact]
    public void J2_TitleThenTutorial()
    {
        string save = Host.NewSave();
        // On a fresh save the title shows sparks, logo and guide buttons, and Escape at that point
        // calls JiFei.ExitGame.
        string output = Run(save, "wait 1.5", "ShowSparks", "wait 0.5", "StartLogoAnim", "wait 3", "key Escape");
        Assert.True(UI.SparksEffect.activeSelf && UI.LogoTex.activeSelf && UI.ElectorEffect.activeSelf && UI.Guide_AllBtn[0].activeSelf);
        Assert.Contains("JiFei.ExitGame", output);
        // The newline keeps a longer number such as level 250 from matching; the guide step on
        // disk stays 0.
        Assert.Contains("level 25" + Environment.NewLine, Menu(save, "show"));
        Assert.Equal(0, SavedGuideId(save));
    }

    [Fact]
    public void J3_MenuGuideSteps()
    {
        string save = Host.Profile(800, 0);
        // With the guide reset to step 0 and 800 gold, the first run buys, equips and moves to
        // level select, saving step 3.
        Player.FreshGuidId = 0;
        Player.CurDataSave();
        string output = Menu(save, "show", "BuyMercenary 0", "show", "EquipmentMercenary 0", "show", "ToChooseLevelInterface");
        Assert.Equal(3, SavedGuideId(save));
        // The second run resumes at step 3, and all five step labels must appear across both
        // outputs before the guide hides at step 4.
        output += Menu(save, "show", "ChooseLevelBtn 0", "show", "StartGameBtn");
        string[] steps = { "Buy a mercenary", "Equip the mercenary", "Go to level select", "Pick a level", "Start" };
        for (int i = 0; i < 5; i++) Assert.Contains("UI Root/FreshGuide/Step" + i + "/Label: " + steps[i], output);
        Assert.False(UI.FreshGuideInterface.activeSelf);
        Assert.Equal(4, SavedGuideId(save));
    }

    [Fact]
    public void J4_ShopNavigation()
    {
        string save = Host.Profile(0, 0);
        // Splitting on "level 0" puts the text after the k-th occurrence in shows[k]; the test
        // reads shows[1] to shows[4] as the four show outputs in order.
        string[] shows = Menu(save, "ToShopInterface", "show", "ShopInterfaceOptionsBtnFun 1", "ShopInterfaceTypeBtnFun 1", "show",
            "ShopInterfaceOptionsBtnFun 0", "ShopInterfaceTypeBtnFun 2", "show", "ToChooseLevelInterface",
            "ToShopBankInterface", "key Escape", "show", "key Escape").Split("level 0");
        // The tabs open on the gun tab's texts.
        Shows(shows[1], "UI Root/Shop/Type0/Label: ASSAULT RIFLE", "UI Root/Shop/Type3/Label: SHOTGUN");
        Shows(shows[2], "UI Root/Shop/Type1/Label: EQUIPMENT", "Shop/View1/Grid/Equipment0/Price");
        Assert.DoesNotContain("Medkit", shows[2]);
        Shows(shows[3], "UI Root/Shop/Type2/Label: SNIPER RIFLE", "Shop/View0/Grid/Gun2/Name");
        Assert.DoesNotContain("Gun1/Name", shows[3]);
        // After Escape from the bank, show lists no shop entries, yet ThingsView[3] stays active
        // with the type tabs off; the guide object is shown and banner ad 7 is requested.
        Assert.DoesNotContain("UI Root/Shop/", shows[4]);
        Assert.True(UI.Shop_ThingsView[3].activeSelf && !UI.Shop_TypeBtns[0].activeSelf);
        Assert.True(UI.GuideObj.activeSelf && !UI.ChooseLevelInterface.activeSelf);
        Assert.Contains("Adunion4Unity.showBannerAd(7)", shows[4]);
    }

    [Fact]
    public void J5_BuyAGun()
    {
        string save = Host.Profile(3500, 0);
        string[] shows = Menu(save, "ToShopInterface", "BuyGun 20", "show", "ShopInterfaceOptionsBtnFun 0",
            "BuyGun 1", "BuyGunEffect", "show", "GetGunDoneBtnFunction").Split("level 0");
        // Gun 20 cannot be bought with 3500 gold, so this show has the note and no type tabs.
        Assert.Contains("UI Root/Shop/Note: Don't have enough money", shows[1]);
        Assert.DoesNotContain("Shop/Type0/", shows[1]);
        // Gun 1 costs exactly 3500: its purchase leaves 0 gold, sets 1GunIsBuy and opens the MP5
        // card, then the equip panel.
        Assert.Contains("UI Root/GetGun/GunName: MP5", shows[2]);
        Assert.Equal(0, Player.GoldNum);
        Assert.Equal(1, PlayerPrefs.GetInt("1GunIsBuy"));
        Assert.True(Gun(1).EquipmentBtn.activeSelf && !Gun(1).BuyBtn.activeSelf);
        Assert.True(UI.GetGunEffect.activeSelf && !UI.GetGunInterface.activeSelf);
        Assert.True(UI.EquipmentGunInterface.activeSelf);
    }

    [Fact]
    public void J6_EquipGuns()
    {
        string save = Host.Profile(0, 0);
        // Gun 5 is marked bought in PlayerPrefs directly; gun 5 becomes main, gun 0 second, and
        // gun 2's panel is opened then closed without picking a slot.
        PlayerPrefs.SetInt("5GunIsBuy", 1);
        Menu(save, "ToShopInterface", "EquipmentBtnFun 5", "EquipmentMainGunBtnFun", "EquipmentBtnFun 0",
            "EquipmentSecondGunBtnFun", "EquipmentBtnFun 2", "CloseEquipmentInterface");
        Assert.False(UI.EquipmentGunInterface.activeSelf);
        // A second run on the folder checks that the choices were saved and that gun 2 stayed
        // unequipped.
        Host.Run(save);
        Assert.Equal(5, Player.MainGunId);
        Assert.Equal(0, Player.SecondGunId);
        Assert.True(Gun(5).EquipedBtn.activeSelf && Gun(0).EquipedBtn.activeSelf);
        Assert.True(Gun(2).EquipmentBtn.activeSelf && !Gun(2).EquipedBtn.activeSelf);
    }

    [Fact]
    public void J7_BuySupplies()
    {
        string save = Host.Profile(5000, 0);
        string shown = Menu(save, "ToShopInterface", "ShopInterfaceOptionsBtnFun 1",
            "BuySupply 0", "BuySupply 1", "BuySupply 1", "BuySupply 2", "show");
        // 5000 − 1200 = 3800 goes on one medkit, two grenades and one rocket; the second run reads
        // the same counts back.
        Shows(shown, "Grid/Medkit/Num: x1", "Grid/Grenade/Num: x2", "Grid/Rocket/Num: x1", "UI Root/Assets/Gold: 1200");
        Host.Run(save);
        Assert.Equal(new[] { 1, 2, 1, 1200 }, new[] { Player.MedicineNum, Player.BombNum, Player.RocketNum, Player.GoldNum });
    }

    [Fact]
    public void J8_Equipment()
    {
        string save = Host.Profile(7500, 0);
        // Equipping 5 after 1 leaves 5 at EquipmentsId[1] and item 1 back on its equip button;
        // role 0's health is its base plus item 5's bonus only.
        string shown = Menu(save, "ToShopInterface", "ShopInterfaceOptionsBtnFun 1", "BuyEquipment 1", "BuyEquipment 5", "EquipEquipment 1",
            "EquipEquipment 5", "show");
        Assert.Contains("UI Root/Shop/Note: Equipped", shown);
        Assert.Equal(1, PlayerPrefs.GetInt("Equipment5IsBuy"));
        Assert.Equal(5, Player.EquipmentsId[1]);
        Assert.True(Equipment(5).EquipedBtn.activeSelf && !Equipment(5).BuyBtn.activeSelf && Equipment(1).EquipmentBtn.activeSelf);
        RolesDataManager roles = RolesDataManager.rolesDataManager;
        Assert.Equal(roles.rolesConfig[0].rolesBlood + roles.equipmentData[5].Blood, roles.rolesData[0].rolesBlood);
    }

    [Fact]
    public void J9_MercenariesAtMostThree()
    {
        string save = Host.Profile(5800, 100);
        // Buying three mercenaries spends exactly 5800 gold and 100 fight money; equipping 1 a
        // second time shows the Unequip note.
        string shown = Menu(save, "ToShopInterface", "ShopInterfaceOptionsBtnFun 2", "BuyMercenary 0", "BuyMercenary 1",
            "BuyMercenary 2", "EquipmentMercenary 0", "TakeOffMercenary 0", "show", "EquipmentMercenary 0",
            "EquipmentMercenary 1", "EquipmentMercenary 2", "EquipmentMercenary 1");
        Assert.Contains("UI Root/Shop/Note: Unequip", shown);
        Assert.Equal(new[] { 0, 0, 3 }, new[] { Player.GoldNum, Player.FightMoneyNum, Player.MercenaryNum });
        Assert.Equal(1, PlayerPrefs.GetInt("Mercenary2IsBuy"));
        Host.Run(save);
        // After a reload the saved team is ids 0, 1 and 2.
        Assert.Equal(new[] { 0, 1, 2 }, Player.MercenaryIdArray);
        Assert.True(Mercenary(2).EquipedBtn.activeSelf);
    }

    [Fact]
    public void J10_ChooseALevel()
    {
        string save = Host.Profile(0, 0);
        // Three left taps and one right tap end on chapter 2, with the level strip tweened to x
        // -2580 and both arrows shown.
        string output = Menu(save, "ChooseLevelInterfaceLeftArrowBtn", "ChooseLevelInterfaceLeftArrowBtn",
            "ChooseLevelInterfaceLeftArrowBtn", "ChooseLevelInterfaceRightArrowBtn", "ChooseLevelBtn 1", "show",
            "CloseStartGameInterface", "ChooseLevelBtn 2", "OpenChooseLevelLibao", "CloseChooseLevelLibao",
            "OpenChooseLevelLibao2", "key Escape");
        Assert.Equal(2, UI.ChooseLevel_CurLevelChapterId);
        Assert.Equal(new Vector3(-2580f, 0f, 0f), UI.ChooseLevel_LevelFatherObj.GetComponent<TweenPosition>().to);
        Assert.True(UI.ChooseLevel_LeftArrowBtn.activeSelf && UI.ChooseLevel_RightArrowBtn.activeSelf);
        // Button 1 opens level 1-2 with a 1100 reward; after closing it and opening and closing
        // the gift panels, only Libao2 and level select remain open after Escape.
        Shows(output, "StartGame/Requirement1: Kill 3 enemies continuously", "StartGame/Title: 1-2", "StartGame/Reward: 1100");
        Assert.True(UI.ChooseLevel_StartGame_Recommond[3].activeSelf && !UI.ChooseLevel_StartGame_Recommond[1].activeSelf);
        Assert.False(UI.ChooseLevel_StartGameInterface.activeSelf || UI.ChooseLevel_Libao.activeSelf);
        Assert.True(UI.ChooseLevel_Libao2.activeSelf && UI.ChooseLevelInterface.activeSelf);
    }

    [Fact]
    public void J11_StartALevel()
    {
        string output = Menu(Host.Profile(0, 0), "ChooseLevelBtn 1", "StartGameBtn", "wait 1", "ChangeInterfaceLoadingFun", "show");
        // Button index 1 sets CurLevelID 1 and loads scene 2, one past the index.
        Assert.Contains("level 2" + Environment.NewLine, output);
        Assert.Equal(1, Player.CurLevelID);
    }

    [Fact]
    public void J12_SettlementAfterAWin()
    {
        string save = Host.Profile(1000, 10);
        // start is reused for both wins; back taps continue on the settlement and waits 0.1 s.
        string[] start = { "ChooseLevelBtn 1", "StartGameBtn", "ChangeInterfaceLoadingFun", "wait 3" };
        string[] back = { "click FightUIManager.ClickAccountContinue", "wait 0.1" };
        Menu(save, start.Concat(FightTests.s_win).Concat(back).ToArray());
        Assert.Equal("Lv. 2", UI.MR_MilitaryRankLabel.text);
        // Left under fire for 20 s, the player ends the second win below 40% health: one star, fewer than the best.
        Menu(save, start.Append("wait 20").Concat(FightTests.s_win).Concat(back).ToArray());
        // StarNum holds this last win's stars, while the level record keeps the better 2.
        Assert.Equal(1, Player.StarNum);
        Host.Run(save);
        Assert.Equal(2, GunDataManager.gunDataManager.levelData[1].StarNum);
        Assert.Equal("star", UI.ChooseLevel_LevelStar[4].spriteName);
        // The wins open the third level (lock index 2) while the fourth stays locked.
        Assert.False(UI.ChooseLevel_LockObjArray[2].activeSelf);
        Assert.True(UI.ChooseLevel_LockObjArray[3].activeSelf);
        // Two 1100 rewards take gold from 1000 to 3200, and fight money goes from 10 to 20.
        Assert.Equal(new[] { 3200, 20, 1 }, new[] { Player.GoldNum, Player.FightMoneyNum, Player.MilitaryRankId });
        Assert.Equal(140f, Player.Exp);
    }

    [Fact]
    public void J13_RecommendedGun()
    {
        Menu(Host.Profile(0, 0), "ChooseLevelBtn 1", "StartGameBtn", "ChangeInterfaceLoadingFun", "wait 3");
        // After a 100000 hit and 6 s, ClickRecommendWeapon must open the shop on the gun view with
        // level select closed.
        PlayerHealth.instance.TakeDamage(100000f);
        Host.Then("wait 6", "click FightUIManager.ClickRecommendWeapon", "wait 0.1");
        Assert.True(UI.ShopInterface.activeSelf && UI.Shop_ThingsView[0].activeSelf && !UI.ChooseLevelInterface.activeSelf);
        // The scroll bar must sit at 3/20 = 0.15, and the recommendation flag is cleared.
        Assert.Equal(3 / 20f, UI.Shop_ScrollBar.GetComponent<UIScrollBar>().value);
        Assert.False(Player.Is_RecommendGun);
    }

    [Fact]
    public void J14_BankIsNeverPaid()
    {
        // All eight bank buttons are tapped: charges 1 to 6 must be requested, the SDK never
        // started, and neither currency changes.
        string output = Menu(Host.Profile(1000, 10), new[] { "ToShopBankInterface" }
            .Concat(Enumerable.Range(0, 8).Select(i => "ShopBankBuyBtn " + i)).Append("show").ToArray());
        for (int i = 1; i <= 6; i++) Assert.Contains("PaymentSDK.doCharge(" + i + ")", output);
        Assert.DoesNotContain("PaymentSDK.start", output);
        Assert.Contains("UI Root/Assets/Gold: 1000", output);
        Assert.Equal(10, Player.FightMoneyNum);
    }

    [Fact]
    public void J15_ProfilePersists()
    {
        // 6900 − 800 = 6100 spent; gun 1 costs 3500 (J5), so 2600 goes on a grenade, equipment 0
        // and mercenary 0.
        string save = Host.Profile(6900, 0);
        string output = Menu(save, "ToShopInterface", "BuySupply 1", "BuyEquipment 0", "EquipEquipment 0", "BuyMercenary 0",
            "EquipmentMercenary 0", "BuyGun 1", "GetGunDoneBtnFunction", "CloseEquipmentInterface",
            "key Escape", "key Escape", "key Escape");
        // Three Escapes from the equip panel reach the exit call; the next run shows every
        // purchase and equip saved, including equipment 0's bonus in role 0's health.
        Assert.Contains("JiFei.ExitGame", output);
        Assert.Contains("UI Root/Assets/Gold: 800", Menu(save, "show"));
        Assert.Equal("x1", UI.Shop_Prop_SupplyNumLabel[1].text);
        Assert.True(Gun(1).EquipmentBtn.activeSelf && !Gun(1).BuyBtn.activeSelf);
        Assert.True(Equipment(0).EquipedBtn.activeSelf && !Equipment(0).BuyBtn.activeSelf);
        Assert.True(Mercenary(0).EquipedBtn.activeSelf && !Mercenary(0).BuyBtn.activeSelf);
        Assert.Equal(new[] { 0 }, Player.MercenaryIdArray);
        Assert.Equal(0, Player.EquipmentsId[0]);
        RolesDataManager roles = RolesDataManager.rolesDataManager;
        Assert.Equal(roles.rolesConfig[0].rolesBlood + roles.equipmentData[0].Blood, roles.rolesData[0].rolesBlood);
    }
}
