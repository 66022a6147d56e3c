/*
 * Plays level 1 through a scripted host: Fight writes a profile with Host.Profile, sets the supply
 * counts and saves them, then passes the save and the menu clicks to Host.Run, whose returned text
 * the tests search. Further steps go through Host.Then, and conditions that take time are checked
 * with Host.Within and a limit in seconds. Between steps the tests read or change the game's
 * singletons (FightUIManager.instance, PlayerState.playerState, PlayerHealth.instance and others)
 * directly. A test that needs a later start calls Fight or Host.Run again, as J31, J32 and J35 do.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The fight jobs, played on level 1 from the menu.
public class FightTests
{
    /// <summary>
    /// Level buttons count from 0, so ChooseLevelBtn 0 is level 1. The final wait of 3 seconds
    /// comes before any test command runs.
    /// </summary>
    static readonly string[] s_start = { "click UIManager.GuideInterfacePlayBtn", "click UIManager.ChooseLevelBtn 0",
        "click UIManager.StartGameBtn", "click UIManager.ChangeInterfaceLoadingFun", "wait 3" };

    // Starts level 1 with two of each supply, then runs the commands.
    static string Fight(params string[] commands)
    {
        // The first argument fits a gold balance: J32 expects "Assets/Gold: 51000" after a reward
        // of 1000.
        string save = Host.Profile(50000, 200);
        // The supplies are set and saved with CurDataSave before Host.Run gets the save, so each
        // level starts with two of each. J16 reads 2 on the grenade label, J22 expects 1 after a
        // throw, and J24 counts packs down from 2 to 0.
        PlayerState.playerState.BombNum = 2;
        PlayerState.playerState.RocketNum = 2;
        PlayerState.playerState.MedicineNum = 2;
        PlayerState.playerState.CurDataSave();
        // The text returned is what the tests look for with Assert.Contains, including the output
        // of any "show" command.
        return Host.Run(save, s_start.Concat(commands).ToArray());
    }

    /// <summary>
    /// Dead enemies can still be found by this tag: J27 and J32 look for EnemyHealth.m_isDead on
    /// objects it returns.
    /// </summary>
    static GameObject[] Enemies()
    {
        return GameObject.FindGameObjectsWithTag("enemy");
    }

    [Fact]
    public void J16_LevelStart()
    {
        string output = Fight("show");
        Assert.Contains("level 1", output);
        Assert.Contains("m_bulletNum: 30/30", output);
        Assert.Contains("m_timeLabel: 0:02", output);
        Assert.Contains("UIBomb/m_bombNumLabel: 2", output);
        // Each position check allows 0.6 units. The start cover is at x 0, and J17 finds the
        // covers on either side at x 4 and x -4 on the same line z -30.
        Assert.True(Vector3.Distance(new Vector3(0f, 0f, -30f), PlayerMovementsF.instance.transform.position) < 0.6f);
        Assert.True(PlayerMovementsF.instance.GetControlled());
        Assert.NotEmpty(Enemies());
        Assert.Equal("Use 1 grenade", FightUIManager.instance.m_starText[1].text);
    }

    [Fact]
    public void J17_MoveBetweenCovers()
    {
        // One MoveToRight moves one cover, from x 0 to x 4. There the left arrow is expected to be
        // hidden.
        Fight("click FightUIManager.MoveToRight", "wait 2");
        Assert.True(Vector3.Distance(new Vector3(4f, 0f, -30f), PlayerMovementsF.instance.transform.position) < 0.6f);
        Assert.False(FightUIManager.instance.m_leftArrow.activeSelf);
        // Two MoveToLeft clicks with 2 seconds each go 4 to 0 to -4, one cover per click. At -4
        // the right arrow is hidden and the left one shown.
        Host.Then("click FightUIManager.MoveToLeft", "wait 2", "click FightUIManager.MoveToLeft", "wait 2");
        Assert.True(Vector3.Distance(new Vector3(-4f, 0f, -30f), PlayerMovementsF.instance.transform.position) < 0.6f);
        Assert.False(FightUIManager.instance.m_rightArrow.activeSelf);
        Assert.True(FightUIManager.instance.m_leftArrow.activeSelf);
        // After a burst, Hide must leave the player crouched, so m_isStandUp is false.
        Host.Then("click FightUIManager.Attack", "click FightUIManager.StopAttack", "click FightUIManager.Hide");
        Assert.False(PlayerShootF.instance.m_isStandUp);
    }

    [Fact]
    public void J18_Aim()
    {
        // A finger off the fire button turns at the full rate: the camera, then a standing player.
        Fight("click FightUIManager.PressTouchPanel", "drag 100 0");
        // The speed is read from the game, so the expectation holds for any m_cameraSpeed: a 100
        // pixel drag turns the camera 100 * speed degrees around y. The check allows one decimal
        // place.
        float speed = FightUIManager.instance.m_cameraSpeed;
        Assert.Equal(100f * speed, Camera.main.transform.eulerAngles.y, 1);
        // After 800 pixels with the panel pressed and 100 more after release, the expected yaw is
        // a fixed 40 degrees that does not depend on m_cameraSpeed.
        Host.Then("drag 700 0", "click FightUIManager.ReleaseTouchPanel", "drag 100 0");
        Assert.Equal(40f, Camera.main.transform.eulerAngles.y, 1);
        Host.Then("click FightUIManager.Attack", "click FightUIManager.StopAttack");
        // A burst of fire turns the player to the camera's 40 degrees.
        Assert.Equal(40f, PlayerMovementsF.instance.transform.eulerAngles.y, 1);
        Host.Then("click FightUIManager.PressTouchPanel", "drag -100 0");
        // Worked example: with m_cameraSpeed 0.27, a drag of -100 gives 40 - 100 * 0.27 / 2.7 = 40
        // - 10 = 30 degrees.
        Assert.Equal(40f - 100f * speed / 2.7f, PlayerMovementsF.instance.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void J19_Shoot()
    {
        // Half a second of fire is expected to show a damage number and the Enemy1 info label, and
        // to take the first enemy below 120 health.
        string output = Fight("click FightUIManager.Attack", "wait 0.5", "show");
        Assert.Contains("DamagerNum(Clone)/Label:", output);
        Assert.Contains("Info(Clone)/name/Label: Enemy1", output);
        Assert.True(Enemies()[0].GetComponent<EnemyHealth>().GetCurrentBloodNum() < 120f);
        Assert.DoesNotContain("m_bulletNum: 30/30", output);
        // Aimed right, at the metal crate.
        Host.Then("click FightUIManager.StopAttack", "click FightUIManager.Hide", "click FightUIManager.PressTouchPanel", "drag 300 0",
            "click FightUIManager.Attack", "wait 0.5");
        // A hit effect named HitMetal(Clone) is expected after a 300 pixel turn to the right.
        Assert.NotNull(GameObject.Find("HitMetal(Clone)"));
        // With the 0.5 seconds before, that is 4.3 seconds of fire, by which the 30-round magazine
        // reads 0/30 and the reload countdown is shown. Three seconds later it is full again.
        output = Host.Then("wait 3.8", "click FightUIManager.StopAttack", "show");
        Assert.Contains("m_bulletNum: 0/30", output);
        Assert.Contains("UICountDown/m_text:", output);
        Host.Then("wait 3");
        Assert.Equal("30/30", FightUIManager.instance.m_bulletNum.text);
        // The damage number's own popup, from a live template: its clone leaves the shared instance on the template.
        UIDamagerNum num = FightUIManager.instance.DamagerNumObj.GetComponent<UIDamagerNum>();
        // The template's label is hidden and the template turned on, so that it is live when
        // ShowDamagerNum is called through the static UIDamagerNum.uiDamagerNum. After 1.5 seconds
        // the static must still be the template's component.
        num.DamagerNumLabel.gameObject.SetActive(false);
        num.gameObject.SetActive(true);
        Host.Then("wait 0.1");
        UIDamagerNum.uiDamagerNum.ShowDamagerNum(5, false, Vector3.zero);
        Host.Then("wait 1.5");
        Assert.Same(num, UIDamagerNum.uiDamagerNum);
    }

    [Fact]
    public void J20_Reload()
    {
        // 0.6 seconds of fire, then a manual reload: the countdown sprite shows and the magazine
        // is not yet full. After 4 seconds more it reads 30/30.
        Fight("click FightUIManager.Attack", "wait 0.6", "click FightUIManager.StopAttack", "click FightUIManager.ChangeMagazine", "wait 0.5");
        Assert.True(UICountDown.instance.m_countDownSprite.enabled);
        Assert.NotEqual("30/30", FightUIManager.instance.m_bulletNum.text);
        Host.Then("wait 4");
        Assert.Equal("30/30", FightUIManager.instance.m_bulletNum.text);
    }

    [Fact]
    public void J21_SwitchGun()
    {
        // After switching, m_firstGun[2] and m_secondGun[0] are expected on, and the ammo label
        // ends with the size from m_gunData[0].
        Fight("click FightUIManager.Attack", "wait 0.3", "click FightUIManager.StopAttack", "click FightUIManager.ChangeGun", "wait 2");
        string firstAmmo = PlayerShootF.instance.m_gunData[1].Size.ToString();
        Assert.True(FightUIManager.instance.m_firstGun[2].activeSelf);
        Assert.True(FightUIManager.instance.m_secondGun[0].activeSelf);
        Assert.EndsWith("/" + PlayerShootF.instance.m_gunData[0].Size, FightUIManager.instance.m_bulletNum.text);
        Host.Then("click FightUIManager.ChangeGun", "wait 2");
        // Back on the first gun, its magazine is still short of 30 from the 0.3 seconds fired
        // before the switch.
        Assert.True(FightUIManager.instance.m_firstGun[0].activeSelf);
        Assert.NotEqual("30/30", FightUIManager.instance.m_bulletNum.text);
    }

    [Fact]
    public void J22_Grenade()
    {
        // The first tap takes a grenade in hand, and half a second later m_isBombInHand is
        // expected true.
        Fight("click FightUIManager.FireInTheHole", "wait 0.5");
        Assert.True(PlayerShootF.instance.m_isBombInHand);
        // The throw, then a tap within the cooldown: nothing picked up.
        Host.Then("click FightUIManager.FireInTheHole", "click FightUIManager.FireInTheHole");
        Assert.False(PlayerShootF.instance.m_isBombInHand);
        // Five seconds after the throw one grenade remains, the squad is on mission 2 and
        // m_star[1] is shown, the goal J16 names "Use 1 grenade".
        Host.Then("wait 5");
        Assert.Equal("1", UIBomb.instance.m_bombNumLabel.text);
        Assert.Equal(2, SceneManager.Instance.GetCurrentMissionTh());
        Assert.True(FightUIManager.instance.m_star[1].activeSelf);
        // 5.5 seconds after the throw, a tap takes up a grenade again.
        Host.Then("wait 0.5", "click FightUIManager.FireInTheHole");
        Assert.True(PlayerShootF.instance.m_isBombInHand);
    }

    [Fact]
    public void J23_Rocket()
    {
        // Aimed a little up, where the enemy's head and body meet.
        Fight("click FightUIManager.PressTouchPanel", "drag 0 5", "click FightUIManager.ReleaseTouchPanel", "click FightUIManager.LaunchRocket", "wait 0.5");
        Assert.True(PlayerShootF.instance.m_isRocketInHand);
        // The launch, then a tap within the cooldown: no rocket taken up.
        Host.Then("click FightUIManager.LaunchRocket", "click FightUIManager.LaunchRocket");
        Assert.False(PlayerShootF.instance.m_isRocketInHand);
        // The rocket meets the head and the body in one step: one blast.
        Host.Then("wait 0.8");
        // Exactly one AutoDestroy named RocketExplosion(Clone) may exist at this point.
        Assert.Single(Engine.Components<AutoDestroy>(), e => e.name == "RocketExplosion(Clone)");
        Host.Then("wait 2.2");
        Assert.Equal("1", UIRocket.instance.m_rocketNumLabel.text);
        // The enemy may be gone, dead or only hurt below 120 health, so any of the three passes.
        Assert.True(Enemies().Length == 0 || Enemies()[0].GetComponent<EnemyHealth>().m_isDead || Enemies()[0].GetComponent<EnemyHealth>().GetCurrentBloodNum() < 120f);
        // 5.5 seconds after the launch, a tap takes up a rocket again.
        Host.Then("wait 2.5", "click FightUIManager.LaunchRocket");
        Assert.True(PlayerShootF.instance.m_isRocketInHand);
    }

    [Fact]
    public void J24_Medkit()
    {
        // Hurt under the enemies' fire.
        Fight("wait 2");
        // Two seconds into the level the player must already have lost health to the enemies.
        float hurt = PlayerHealth.instance.m_currentHealth;
        Assert.True(hurt < PlayerHealth.instance.m_startingHealth);
        Host.Then("click FightUIManager.AddBlood");
        Assert.True(PlayerHealth.instance.m_currentHealth > hurt);
        // One of the two packs is used, and the health goes up.
        Assert.Equal("1", UIHealthPack.instance.m_healthNumLabel.text);
        // A tap within the cooldown spends nothing, one after it a pack.
        Host.Then("click FightUIManager.AddBlood");
        Assert.Equal("1", UIHealthPack.instance.m_healthNumLabel.text);
        // Ten seconds later a tap uses the last pack.
        Host.Then("wait 10", "click FightUIManager.AddBlood");
        Assert.Equal("0", UIHealthPack.instance.m_healthNumLabel.text);
    }

    /// <summary>
    /// Two 12 second bursts with pauses of 3 and 4 seconds. J34 skips the first four steps, the
    /// first burst and its pause, and clears mission 1 with a grenade.
    /// </summary>
    internal static readonly string[] s_win = { "click FightUIManager.Attack", "wait 12", "click FightUIManager.StopAttack", "wait 3",
        "click FightUIManager.Attack", "wait 12", "click FightUIManager.StopAttack", "wait 4" };

    [Fact]
    public void J27_HumanEnemies()
    {
        // A far second point for the grenade thrower and, before it comes, the rocket launcher.
        Fight();
        // Single fails unless exactly one enemy has the name Enemy2. The new point x2 is placed 12
        // units along z from the Transform given by GetInfo and added to that enemy's stroll
        // route.
        EnemyMovement thrower = Enemies().Select(e => e.GetComponent<EnemyMovement>()).Single(m => m.GetInfo().name == "Enemy2");
        thrower.m_strollPathPoint.Add(global::Fight.Point("x2", thrower.GetInfo(), 0f, 0f, 12f, typeof(EnemyPathPoint)));
        // Mission 2's Enemy1 gets its own x2 before it appears. Then both x2 points get a wait of
        // 3 seconds.
        global::Fight.Point("x2", GameObject.Find("Scene/Mission2/Enemy1").transform, 0f, 0f, 12f, typeof(EnemyPathPoint));
        foreach (EnemyPathPoint x2 in Engine.Components<EnemyPathPoint>().Where(p => p.name == "x2")) x2.m_waitTime = 3f;
        Host.Then("wait 6");
        GameObject[] enemies = Enemies();
        // Six seconds in, two enemies are expected, the player is hurt, and one enemy is at z
        // below 5.
        Assert.Equal(2, enemies.Length);
        Assert.True(PlayerHealth.instance.m_currentHealth < PlayerHealth.instance.m_startingHealth);
        Assert.Contains(enemies, e => e.transform.position.z < 5f);
        Assert.True(Host.Within(8f, () => FightUIManager.instance.m_bombWarning.activeSelf));
        // Its wait at x2 ends during the warning; after the throw it goes on to x1.
        Assert.True(Host.Within(8f, () => thrower.transform.position.z < 5f));
        Host.Then("click FightUIManager.Attack");
        // The burst started here must make one kill within 3 seconds, seen through LianSha's
        // highest kill count.
        Assert.True(Host.Within(3f, () => LianSha.instance.GetMaxKillNum() == 1));
        // The banner stays up, and the next kill within the streak's time makes a streak of two.
        Host.Then("wait 0.5");
        Assert.True(LianSha.instance.LianShaObj.activeSelf || LianSha.instance.BaoTouObj.activeSelf);
        Assert.True(Host.Within(4f, () => LianSha.instance.GetMaxKillNum() == 2));
        Assert.Contains(Enemies(), e => e.GetComponent<EnemyHealth>().m_isDead);
        Host.Then("wait 8", "click FightUIManager.StopAttack");
        // A RedLine(Clone) object and then the rocket warning must each appear within 15 seconds.
        Assert.True(Host.Within(15f, () => GameObject.Find("RedLine(Clone)") != null));
        Assert.True(Host.Within(15f, () => FightUIManager.instance.m_rocketWarning.activeSelf));
        // So does the launcher after the launch.
        Transform launcher = Enemies().Single(e => e.GetComponent<EnemyMovement>().GetInfo().name == "Enemy1").transform;
        Assert.True(Host.Within(8f, () => launcher.position.z < 2f));
        // The sniper's foot shot that hits the player hurts.
        EnemyShoot sniper = Enemies().Select(e => e.GetComponent<EnemyShoot>()).Single(s => s.m_gunType == GunType.sniperRifle);
        float health = PlayerHealth.instance.m_currentHealth;
        // ShootFoot is expected to return 1 for the target taken from m_bodyPosition[4], and the
        // player's health must drop.
        Assert.Equal(1, sniper.ShootFoot(PlayerMovementsF.instance.m_bodyPosition[4].position));
        Assert.True(PlayerHealth.instance.m_currentHealth < health);
    }


    [Fact]
    public void J31_PlayerDeath()
    {
        Fight();
        // The field money before death, used to check the 10 paid to revive.
        int money = PlayerState.playerState.FightMoneyNum;
        PlayerHealth.instance.TakeDamage(100000f);
        string output = Host.Then("wait 0.6", "show");
        // The first revival costs 10. After paying, J31 expects the next price,
        // GetCurrentResurrectionMoney, to be 20.
        Assert.Contains("m_reviveMoneyLabel: 10", output);
        // Paid inside the panel's half-second scale-in: the level goes on.
        Host.Then("click FightUIManager.ClickResurrectinoCure", "wait 5");
        Assert.False(FightUIManager.instance.m_missionFailLabel.activeSelf);
        Assert.False(PlayerHealth.instance.m_isDead);
        Assert.Equal(money - 10, PlayerState.playerState.FightMoneyNum);
        Assert.Equal(20, PlayerHealth.instance.GetCurrentResurrectionMoney());
        // A grenade is used before the second death, so it can be checked in the save afterwards.
        Host.Then("click FightUIManager.FireInTheHole", "wait 0.5", "click FightUIManager.FireInTheHole", "wait 2");
        // With no money, the revive click and BuyWarFund1 leave both the fund panel and the revive
        // panel open. Closing the fund panel keeps the revive panel, and 4 seconds later the
        // mission fail label shows.
        PlayerState.playerState.FightMoneyNum = 0;
        PlayerHealth.instance.TakeDamage(100000f);
        Host.Then("wait 0.6", "click FightUIManager.ClickResurrectinoCure", "click FightUIManager.BuyWarFund1", "wait 4");
        Assert.True(FightUIManager.instance.m_buyWarFund.activeSelf);
        Assert.True(FightUIManager.instance.m_resurrectionPanel.activeSelf);
        Host.Then("click FightUIManager.CloseBuyWarFundPanel", "wait 1");
        Assert.True(FightUIManager.instance.m_resurrectionPanel.activeSelf);
        Host.Then("wait 4");
        Assert.True(FightUIManager.instance.m_missionFailLabel.activeSelf);
        // The recommended weapon shown is the one at the index from GetRecommendGunId.
        Assert.True(FightUIManager.instance.m_recommendWeapon[PlayerState.playerState.GetRecommendGunId()].activeSelf);
        // Starts again from the saved profile. BombNum is 1, from 2 less the grenade used, so that
        // use was saved although the level was lost.
        Host.Run(Application.persistentDataPath);
        Assert.Equal(1, PlayerState.playerState.BombNum);
    }

    [Fact]
    public void J32_MissionsAndWin()
    {
        Fight(s_win);
        Assert.True(FightUIManager.instance.m_missionSuccessLabel.activeSelf);
        // The reward label reads 1000. Added to the 50000 from Fight's profile, this gives the
        // 51000 gold in the menu.
        Assert.Equal("1000", FightUIManager.instance.m_rewardNum.GetComponent<UILabel>().text);
        Assert.True(PlayerState.playerState.Is_PassLevel);
        string output = Host.Then("click FightUIManager.ClickAccountContinue", "wait 1", "show");
        // After ClickAccountContinue the "show" output is expected to contain "level 0" and the
        // gold.
        Assert.Contains("level 0", output);
        Assert.Contains("Assets/Gold: 51000", output);
        Assert.True(GunDataManager.gunDataManager.levelData[0].StarNum >= 1);
        // Two deaths at once past a goal of one kill: the squad moves on to the second mission, not past it.
        Fight();
        // The goal of mission 1 is set to one kill, then both enemies die in one pass of
        // ExplodeDamge. After a second the mission number must be 2, not 3.
        GameObject.Find("Scene/Mission1").GetComponent<MissionInfo>().m_enemyNum = 1;
        Assert.Equal(2, Enemies().Length);
        foreach (GameObject e in Enemies()) e.GetComponent<EnemyHealth>().ExplodeDamge(1000f, 0f, e.transform.position, 1f);
        Host.Then("wait 1");
        Assert.Equal(2, SceneManager.Instance.GetCurrentMissionTh());
    }

    [Fact]
    public void J34_Stars()
    {
        // Mission 1 is cleared with a grenade, thrown 0.5 seconds after pickup, followed by 6
        // seconds, then the last burst of s_win.
        Fight(new[] { "click FightUIManager.FireInTheHole", "wait 0.5", "click FightUIManager.FireInTheHole", "wait 6" }.Concat(s_win.Skip(4)).ToArray());
        Assert.True(FightUIManager.instance.m_accountStars[0].activeSelf);
        Assert.True(FightUIManager.instance.m_accountStars[1].activeSelf);
        Assert.Equal("Use 1 grenade", FightUIManager.instance.m_accountStarLabels[1].text);
        // The stars counted by the fight UI must be the ones stored in PlayerState, at least 2
        // here.
        Assert.Equal(FightUIManager.instance.GetStarNum(), PlayerState.playerState.StarNum);
        Assert.True(PlayerState.playerState.StarNum >= 2);
    }

    [Fact]
    public void J35_PauseAndSettings()
    {
        Fight("click FightUIManager.PauseGame", "wait 1");
        // Pausing sets Time.timeScale to 0, and the clock text is taken while paused.
        Assert.Equal(0f, Time.timeScale);
        string clock = FightUIManager.instance.m_timeLabel.text;
        Host.Then("click FightUIManager.ShowSetPanel", "slide FightUIManager.m_volumeSlider 0.2", "slide FightUIManager.m_sensitiveSlider 0.8",
            "click FightUIManager.SetVolumeAndSensitive", "click FightUIManager.ContinueGame", "wait 2");
        // The clock read during the pause is "0:02", the same as at J16's start.
        Assert.Equal("0:02", clock);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0.2f, PlayerState.playerState.Volume);
        Assert.Equal(0.8f, PlayerState.playerState.Sensitive);
        // Escape is expected to open the back-to-menu panel.
        Host.Then("key Escape");
        Assert.True(FightUIManager.instance.m_backToMenuPanel.activeSelf);
        // Leaving through the pause menu must bring up the menu scene, whose UIManager.uiManager
        // is set.
        Host.Then("click FightUIManager.CloseBackMenu", "click FightUIManager.PauseGame", "click FightUIManager.BackToFirstScene", "wait 1");
        Assert.NotNull(UIManager.uiManager);
        // Saved: the next start of the game and its next level have them.
        Host.Run(Application.persistentDataPath, s_start);
        Assert.Equal(0.2f, FightUIManager.instance.m_volumeSlider.value);
        Assert.Equal(0.8f, FightUIManager.instance.m_sensitiveSlider.value);
        Assert.Equal(0.2f, AudioListener.volume);
    }

    [Fact]
    public void J40_ShareRateAds()
    {
        // A pause and resume, a win, then Share and Rate. The output must name interstitial ads
        // for the start, the pause and the gift, and the Share and Rate calls.
        string output = Fight(new[] { "click FightUIManager.PauseGame", "click FightUIManager.ContinueGame" }.Concat(s_win)
            .Concat(new[] { "click FightUIManager.Share", "click FightUIManager.Rate" }).ToArray());
        Assert.Contains("showInterstitialAd(gamestart)", output);
        Assert.Contains("showInterstitialAd(gamepause)", output);
        Assert.Contains("showInterstitialAd(gamegift)", output);
        Assert.Contains("JiFei.Share()", output);
        Assert.Contains("JiFei.Rate()", output);
    }
}
