using System.Linq;
using UnityEngine;
using Xunit;

// The allies' jobs J25, J26 and J30, played on levels 1 and 5 from the menu.
public class AlliesTests
{
    static string[] Start(int n)
    {
        return new[] { "click UIManager.GuideInterfacePlayBtn", "click UIManager.ChooseLevelBtn " + (n - 1), "click UIManager.StartGameBtn",
            "click UIManager.ChangeInterfaceLoadingFun" };
    }

    // Buys and equips the soldier (Id 0) and the robot (Id 2) in the shop, starts level n (unlocked) and runs the commands.
    static string Fight(int n, params string[] commands)
    {
        string save = Host.Profile(800, 100);
        GunDataManager.gunDataManager.levelData[n - 1].IsLock = 1;
        PlayerState.playerState.LevelDataSave();
        string[] shop = { "click UIManager.GuideInterfacePlayBtn", "click UIManager.ToShopInterface", "click UIManager.ShopInterfaceOptionsBtnFun 2",
            "click UIManager.BuyMercenary 0", "click UIManager.BuyMercenary 2", "click UIManager.EquipmentMercenary 0", "click UIManager.EquipmentMercenary 2" };
        return Host.Run(save, shop.Concat(Start(n)).Concat(commands).ToArray());
    }

    static GameObject[] Enemies()
    {
        return GameObject.FindGameObjectsWithTag("enemy");
    }

    static EnemyMovement Boss()
    {
        return Enemies().Select(e => e.GetComponent<EnemyMovement>()).FirstOrDefault(e => e.GetInfo().name == "Boss");
    }

    static bool Near(GameObject ally, float x, float z)
    {
        return Vector3.Distance(new Vector3(x, 0f, z), ally.transform.position) < 0.6f;
    }

    [Fact]
    public void J25_Concentrate()
    {
        Assert.Contains("UIConcentrate/m_concentrateNumLabel: 5", Fight(1, "wait 2.2", "show"));
        MercenaryMove soldier = GameObject.FindGameObjectWithTag("mercenary").GetComponent<MercenaryMove>();
        RaycastHit hit;
        Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0f)), out hit, float.PositiveInfinity);
        GameObject aimed = hit.collider.transform.root.gameObject;
        soldier.m_target = Enemies().First(e => e != aimed);
        Host.Then("click FightUIManager.Concentrate");
        Assert.Equal(aimed, soldier.m_target);
        Assert.True(soldier.m_isConcentrate && soldier.GetComponent<MercenaryShoot>().m_isShoot);
        Assert.Equal("4", UIConcentrate.instance.m_concentrateNumLabel.text);
        Host.Then("wait 5", "click FightUIManager.Concentrate");
        Assert.False(soldier.m_isConcentrate);
        Assert.Equal("4", UIConcentrate.instance.m_concentrateNumLabel.text);
        Host.Then("wait 5", "click FightUIManager.Concentrate");
        Assert.True(soldier.m_isConcentrate);
        Assert.Equal("3", UIConcentrate.instance.m_concentrateNumLabel.text);
    }

    [Fact]
    public void J26_AirStrike()
    {
        Host.Run(Host.Profile(0, 0), Start(1).Concat(new[] { "wait 3", "click FightUIManager.AirSupport", "wait 1" }).ToArray());
        GameObject bomber = GameObject.Find("Bomber(Clone)");
        float z = bomber.transform.position.z;
        Host.Then("click FightUIManager.AirSupport", "wait 1");
        Assert.True(bomber.transform.position.z > z + 5f);
        Assert.Single(Engine.Components<BomberMove>());
        Host.Then("wait 3.5");
        Assert.Equal(2, Enemies().Length);
        Assert.All(Enemies(), e => Assert.True(e.GetComponent<EnemyHealth>().m_isDead));
    }

    [Fact]
    public void J30_Mercenaries()
    {
        // Level 5: the second mission's boss hits hard.
        Fight(5, "wait 0.1");
        GameObject soldier = GameObject.FindGameObjectWithTag("mercenary"), robot = GameObject.FindGameObjectWithTag("MercenaryRobot");
        Assert.True(Near(soldier, -10f, -32f) && Near(robot, -8f, -32f));
        Host.Then("wait 5");
        Assert.True(Near(soldier, -8f, -30f) && Near(robot, 8f, -30f));
        Assert.Contains(Enemies(), e => e.GetComponent<EnemyHealth>().m_isDead);
        robot.GetComponent<MercenaryRobotHealth>().TakeDamage(100000f);
        PlayerHealth.instance.TakeDamage(200f);
        float hurt = PlayerHealth.instance.m_currentHealth;
        Host.Then("wait 10");
        Assert.True(robot == null);
        Assert.True(PlayerHealth.instance.m_currentHealth > hurt);
        Assert.Equal(2, SceneManager.Instance.GetCurrentMissionTh());
        Assert.True(Near(soldier, -8f, -25f));
        // The boss comes after the first kill; its rifle hurts and kills the soldier.
        Assert.True(Host.Within(8f, () => Boss() != null));
        MercenaryHealth health = soldier.GetComponent<MercenaryHealth>();
        Assert.True(Host.Within(5f, () => health.m_currentHealth <= 240));
        Assert.True(Host.Within(10f, () => soldier == null));
        // A route of two points: the soldier runs on from p1 to p2.
        Fight(5);
        Transform route = GameObject.Find("Scene/Mission1/Mercenary1").transform;
        route.Find("p1").gameObject.AddComponent<EnemyPathPoint>();
        global::Fight.Point("p2", route, -10f, 0f, -30f);
        Host.Then("wait 5");
        MercenaryMove move = GameObject.FindGameObjectWithTag("mercenary").GetComponent<MercenaryMove>();
        move.RunToNextPoint();
        // There it squats in cover (state 4) and takes up its turns again.
        Animator anim = move.GetComponent<Animator>();
        Assert.True(Host.Within(1f, () => anim.GetInteger(Animator.StringToHash("StateI")) == 4));
        Assert.True(Near(move.gameObject, -10f, -30f));
        // A grenade and a rocket due in the same frame go one after the other: no grenade blown up in the hand (no exception).
        move.m_bombCoolDownTime = move.m_rocketCoolDownTime = 1f;
        Host.Then("wait 3");
    }
}
