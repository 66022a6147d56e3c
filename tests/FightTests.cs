using System.Linq;
using UnityEngine;
using Xunit;

// The fight jobs, played on level 1 from the menu.
public class FightTests
{
    static readonly string[] s_start = { "click UIManager.GuideInterfacePlayBtn", "click UIManager.ChooseLevelBtn 0",
        "click UIManager.StartGameBtn", "click UIManager.ChangeInterfaceLoadingFun", "wait 3" };

    // Starts level 1 with two of each supply, then runs the commands.
    static string Fight(params string[] commands)
    {
        string save = Host.Profile(50000, 200);
        PlayerState.playerState.BombNum = 2;
        PlayerState.playerState.RocketNum = 2;
        PlayerState.playerState.MedicineNum = 2;
        PlayerState.playerState.CurDataSave();
        return Host.Run(save, s_start.Concat(commands).ToArray());
    }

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
        Assert.True(Vector3.Distance(new Vector3(0f, 0f, -30f), PlayerMovementsF.instance.transform.position) < 0.6f);
        Assert.True(PlayerMovementsF.instance.GetControlled());
        Assert.NotEmpty(Enemies());
        Assert.Equal("Use 1 grenade", FightUIManager.instance.m_starText[1].text);
    }

    [Fact]
    public void J17_MoveBetweenCovers()
    {
        Fight("click FightUIManager.MoveToRight", "wait 2");
        Assert.True(Vector3.Distance(new Vector3(4f, 0f, -30f), PlayerMovementsF.instance.transform.position) < 0.6f);
        Assert.False(FightUIManager.instance.m_leftArrow.activeSelf);
        Host.Then("click FightUIManager.MoveToLeft", "wait 2", "click FightUIManager.MoveToLeft", "wait 2");
        Assert.True(Vector3.Distance(new Vector3(-4f, 0f, -30f), PlayerMovementsF.instance.transform.position) < 0.6f);
        Assert.False(FightUIManager.instance.m_rightArrow.activeSelf);
        Assert.True(FightUIManager.instance.m_leftArrow.activeSelf);
        Host.Then("click FightUIManager.Attack", "click FightUIManager.StopAttack", "click FightUIManager.Hide");
        Assert.False(PlayerShootF.instance.m_isStandUp);
    }

    [Fact]
    public void J18_Aim()
    {
        Fight("click FightUIManager.PressTouchPanel", "drag 100 0");
        Assert.InRange(Camera.main.transform.eulerAngles.y, 1f, 39f);
        Host.Then("drag 700 0", "click FightUIManager.ReleaseTouchPanel", "drag 100 0");
        Assert.Equal(40f, Camera.main.transform.eulerAngles.y, 1);
        Host.Then("click FightUIManager.Attack", "click FightUIManager.StopAttack");
        Assert.Equal(40f, PlayerMovementsF.instance.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void J19_Shoot()
    {
        string output = Fight("click FightUIManager.Attack", "wait 0.5", "show");
        Assert.Contains("DamagerNum(Clone)/Label:", output);
        Assert.Contains("Info(Clone)/name/Label: Enemy1", output);
        Assert.True(Enemies()[0].GetComponent<EnemyHealth>().GetCurrentBloodNum() < 120f);
        Assert.DoesNotContain("m_bulletNum: 30/30", output);
        output = Host.Then("click FightUIManager.StopAttack", "click FightUIManager.Hide", "click FightUIManager.PressTouchPanel", "drag 300 0",
            "click FightUIManager.Attack", "wait 4.3", "click FightUIManager.StopAttack", "show");
        Assert.Contains("m_bulletNum: 0/30", output);
        Assert.Contains("UICountDown/m_text:", output);
        Host.Then("wait 3");
        Assert.Equal("30/30", FightUIManager.instance.m_bulletNum.text);
    }

    [Fact]
    public void J20_Reload()
    {
        Fight("click FightUIManager.Attack", "wait 0.6", "click FightUIManager.StopAttack", "click FightUIManager.ChangeMagazine", "wait 0.5");
        Assert.True(UICountDown.instance.m_countDownSprite.enabled);
        Assert.NotEqual("30/30", FightUIManager.instance.m_bulletNum.text);
        Host.Then("wait 4");
        Assert.Equal("30/30", FightUIManager.instance.m_bulletNum.text);
    }

    [Fact]
    public void J21_SwitchGun()
    {
        Fight("click FightUIManager.Attack", "wait 0.3", "click FightUIManager.StopAttack", "click FightUIManager.ChangeGun", "wait 2");
        string firstAmmo = PlayerShootF.instance.m_gunData[1].Size.ToString();
        Assert.True(FightUIManager.instance.m_firstGun[2].activeSelf);
        Assert.True(FightUIManager.instance.m_secondGun[0].activeSelf);
        Assert.EndsWith("/" + PlayerShootF.instance.m_gunData[0].Size, FightUIManager.instance.m_bulletNum.text);
        Host.Then("click FightUIManager.ChangeGun", "wait 2");
        Assert.True(FightUIManager.instance.m_firstGun[0].activeSelf);
        Assert.NotEqual("30/30", FightUIManager.instance.m_bulletNum.text);
    }

    [Fact]
    public void J22_Grenade()
    {
        Fight("click FightUIManager.FireInTheHole", "wait 0.5");
        Assert.True(PlayerShootF.instance.m_isBombInHand);
        Host.Then("click FightUIManager.FireInTheHole", "wait 5");
        Assert.Equal("1", UIBomb.instance.m_bombNumLabel.text);
        Assert.False(PlayerShootF.instance.m_isBombInHand);
        Assert.Equal(2, SceneManager.Instance.GetCurrentMissionTh());
        Assert.True(FightUIManager.instance.m_star[1].activeSelf);
    }

    [Fact]
    public void J23_Rocket()
    {
        Fight("click FightUIManager.LaunchRocket", "wait 0.5");
        Assert.True(PlayerShootF.instance.m_isRocketInHand);
        Host.Then("click FightUIManager.LaunchRocket", "wait 3");
        Assert.Equal("1", UIRocket.instance.m_rocketNumLabel.text);
        Assert.True(Enemies().Length == 0 || Enemies()[0].GetComponent<EnemyHealth>().m_isDead || Enemies()[0].GetComponent<EnemyHealth>().GetCurrentBloodNum() < 120f);
    }

    [Fact]
    public void J24_Medkit()
    {
        Fight();
        PlayerHealth.instance.TakeDamage(300f);
        float hurt = PlayerHealth.instance.m_currentHealth;
        Host.Then("click FightUIManager.AddBlood", "wait 1");
        Assert.True(PlayerHealth.instance.m_currentHealth > hurt);
        Assert.Equal("1", UIHealthPack.instance.m_healthNumLabel.text);
    }
}
