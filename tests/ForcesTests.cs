/*
 * Plays fight levels 5 to 9 from a fresh profile and checks boss missions, the camera-follow
 * sequence and destructible scenery. Level builds each run: it writes a profile through Host,
 * unlocks the level, then drives the menu into the fight. The checks then read live scene objects
 * and go on playing with Host.Then on the same scene. Enemies and Named pick enemies out of that
 * scene by tag and by start-point name. Every helper works on the singletons of the last run, so
 * each Level call replaces the scene the earlier checks saw.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Bosses, the camera-follow point and the scenery (J33, J36, J37), on levels 5..7.
public class ForcesTests
{
    // Starts fight level n, unlocked on a profile past the menu guide, then runs the commands.
    static string Level(int n, params string[] commands)
    {
        string save = Host.Profile(5000, 100);
        // The unlock goes into the level data at index n-1 and is written by LevelDataSave before
        // Host.Run starts on the same folder.
        GunDataManager.gunDataManager.levelData[n - 1].IsLock = 1;
        PlayerState.playerState.LevelDataSave();
        // ChooseLevelBtn takes the zero-based index, so level 5 is button 4; the closing wait 3
        // gives the fight 3 s before the given commands run.
        string[] start = { "click UIManager.GuideInterfacePlayBtn", "click UIManager.ChooseLevelBtn " + (n - 1), "click UIManager.StartGameBtn",
            "click UIManager.ChangeInterfaceLoadingFun", "wait 3" };
        return Host.Run(save, start.Concat(commands).ToArray());
    }

    static GameObject[] Enemies()
    {
        return GameObject.FindGameObjectsWithTag("enemy");
    }

    static GameObject Named(string start)
    {
        // Dead enemies are skipped, so a killed one is not returned even while its object still
        // carries the tag; returns null when nothing matches.
        return Enemies().FirstOrDefault(e => e.GetComponent<EnemyMovement>().GetInfo().name == start && !e.GetComponent<EnemyHealth>().m_isDead);
    }

    /// <summary>
    /// 18 s in all: 3 s idle, 12 s of fire, 3 s idle.
    /// </summary>
    static readonly string[] s_firstMission = { "wait 3", "click FightUIManager.Attack", "wait 12", "click FightUIManager.StopAttack", "wait 3" };

    [Fact]
    public void J33_BossMissions()
    {
        Level(5, s_firstMission.Concat(new[] { "click FightUIManager.Attack", "wait 3", "click FightUIManager.StopAttack" }).ToArray());
        // Both names must be live here; add is kept so a later check can compare objects.
        GameObject add = Named("Add1");
        Assert.NotNull(Named("Boss"));
        // After this hit and a tenth of a second, Named must no longer return this object: either
        // no Add1 is live or a different one has taken its place.
        add.GetComponent<EnemyHealth>().ExplodeDamge(1000f, 0f, add.transform.position, 1f);
        Host.Then("wait 0.1");
        Assert.NotEqual(add, Named("Add1"));
        // Ten more seconds of fire must leave no live Boss and show the mission-success label.
        Host.Then("click FightUIManager.Attack", "wait 10", "click FightUIManager.StopAttack", "wait 2");
        Assert.Null(Named("Boss"));
        Assert.True(FightUIManager.instance.m_missionSuccessLabel.activeSelf);

        // On level 6 the boss is still absent 21 s in; a 1 s burst and a 1.5 s wait must then
        // leave Enemy1 gone and the Boss live.
        Level(6, s_firstMission.Concat(new[] { "wait 3" }).ToArray());
        Assert.Null(Named("Boss"));
        Host.Then("click FightUIManager.Attack", "wait 1", "click FightUIManager.StopAttack", "wait 1.5");
        Assert.Null(Named("Enemy1"));
        Assert.NotNull(Named("Boss"));

        // Level 7 instead has Enemy1 and the Boss live at the same point.
        Level(7, s_firstMission.Concat(new[] { "wait 3" }).ToArray());
        Assert.NotNull(Named("Enemy1"));
        Assert.NotNull(Named("Boss"));

        // A first mission with a boss of its own: after its death the second mission's boss still comes.
        Level(7);
        // Mission1 is turned into a timed boss mission that reuses Mission2's Boss object and has
        // no enemies of its own.
        MissionInfo first = GameObject.Find("Scene/Mission1").GetComponent<MissionInfo>();
        first.m_missionMode = MissionMode.boss;
        first.m_isTimeGenerateBoss = true;
        first.m_boss = GameObject.Find("Scene/Mission2/Boss").transform;
        first.m_belongToBoss = new Transform[0];
        // Host.Within steps 0.1 s at a time, so the boss must appear within ten steps.
        Assert.True(Host.Within(1f, () => Named("Boss") != null));
        Named("Boss").GetComponent<EnemyHealth>().ExplodeDamge(1000f, 0f, Vector3.zero, 1f);
        // The Boss is looked up by name, so the one found up to 8 s later need not be the object
        // just killed.
        Assert.True(Host.Within(8f, () => Named("Boss") != null));
    }

    [Fact]
    public void J36_CameraFollow()
    {
        // Level 8 is checked right after the 3 s start, while the camera follows Enemy1 at
        // timescale 0.2.
        string during = Level(8, "show");
        GameObject enemy = Named("Enemy1");
        Assert.Equal(0.2f, Time.timeScale);
        Assert.Equal(enemy.transform, CameraTest.instance.m_target);
        // The HUD panel hides the clock, the ammo and the buttons.
        Assert.DoesNotContain("m_timeLabel", during);
        Assert.DoesNotContain("m_bulletNum", during);
        Assert.False(FightUIManager.instance.m_attackButton.activeInHierarchy);
        // During the follow, 50 damage to each side leaves the player's health unchanged and the
        // enemy at 120.
        float health = PlayerHealth.instance.m_currentHealth;
        PlayerHealth.instance.TakeDamage(50f);
        enemy.GetComponent<EnemyHealth>().ExplodeDamge(50f, 0f, enemy.transform.position, 1f);
        Assert.Equal(health, PlayerHealth.instance.m_currentHealth);
        Assert.Equal(120f, enemy.GetComponent<EnemyHealth>().GetCurrentBloodNum());
        // Four more seconds end the follow: time runs at 1 again, the camera returns to the
        // player, the labels reappear under m_uiPanel and GetCameraFollow reports false.
        string after = Host.Then("wait 4", "show");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(PlayerHealth.instance.transform, CameraTest.instance.m_target);
        Assert.Contains("m_uiPanel/m_timeLabel", after);
        Assert.Contains("m_uiPanel/m_bulletNum", after);
        Assert.True(FightUIManager.instance.m_attackButton.activeInHierarchy);
        Assert.False(SceneManager.Instance.GetCameraFollow());
    }

    [Fact]
    public void J37_MedicShelterBarrel()
    {
        Level(9, "wait 2");
        GameObject enemy = Named("Enemy1");
        EnemyHealth health = enemy.GetComponent<EnemyHealth>();
        // A 60 hit, then 1.5 s; the bound of 61 passes only if more than 60 health is left, so
        // health must have come back unless the enemy started above 120.
        health.ExplodeDamge(60f, 0f, enemy.transform.position, 1f);
        Host.Then("wait 1.5");
        Assert.InRange(health.GetCurrentBloodNum(), 61f, 120f);
        // A 0.3 s burst must remove every ShelterHealth component from the scene.
        Host.Then("click FightUIManager.Attack", "wait 0.3", "click FightUIManager.StopAttack");
        Assert.Empty(Engine.Components<ShelterHealth>());
        // Hiding, then dragging the touch panel by 27, -7 before a 0.5 s burst must leave no
        // FuelTank-tagged object and every tagged enemy dead.
        Host.Then("click FightUIManager.Hide", "click FightUIManager.PressTouchPanel", "drag 27 -7", "click FightUIManager.ReleaseTouchPanel",
            "click FightUIManager.Attack", "wait 0.5", "click FightUIManager.StopAttack");
        Assert.Null(GameObject.FindWithTag("FuelTank"));
        Assert.All(Enemies(), e => Assert.True(e.GetComponent<EnemyHealth>().m_isDead));
        // Two hits in one frame: one explosion.
        Level(9);
        FuelTank tank = GameObject.FindWithTag("FuelTank").GetComponent<FuelTank>();
        // Two 30 hits with no wait between them must spawn exactly one BarrelExplosion clone.
        tank.TakeDamage(30f);
        tank.TakeDamage(30f);
        Assert.Single(Engine.Components<AutoDestroy>(), a => a.name == "BarrelExplosion(Clone)");
    }
}
