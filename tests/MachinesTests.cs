/*
 * Plays level 3 with its robots and level 4 with its drones from a rich profile, and checks when
 * they wake, move, fire rockets, heal, die and bring the next enemy. Level saves a profile with
 * two bombs and two rockets and taps Play in one run. It then unlocks the level in memory only and
 * picks it with Host.Then on the same live scene; the unlock is never saved, so it holds only
 * because no new run starts in between. Live and RocketFlying read the scene between steps, and
 * J28 rewrites start-point fields mid-fight to test the spawn rules.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The robot enemies of level 3 and the drone enemies of level 4 (J28, J29), played from the menu.
public class MachinesTests
{
    // Opens level n, then runs the commands.
    static string Level(int n, params string[] commands)
    {
        string save = Host.Profile(50000, 200);
        // Host.Profile sets rockets to 0, so these counts are set after it and saved again.
        PlayerState.playerState.BombNum = 2;
        PlayerState.playerState.RocketNum = 2;
        PlayerState.playerState.CurDataSave();
        Host.Run(save, "click UIManager.GuideInterfacePlayBtn");
        GunDataManager.gunDataManager.levelData[n - 1].IsLock = 1;
        return Host.Then(new[] { "click UIManager.ChooseLevelBtn " + (n - 1), "click UIManager.StartGameBtn",
            "click UIManager.ChangeInterfaceLoadingFun", "wait 3" }.Concat(commands).ToArray());
    }

    /// <summary>
    /// Returns the T component of every object with the tag; an object without T gives a null
    /// entry.
    /// </summary>
    static T[] Live<T>(string tag) where T : Component
    {
        return GameObject.FindGameObjectsWithTag(tag).Select(go => go.GetComponent<T>()).ToArray();
    }

    static bool RocketFlying()
    {
        // True while any EnemyRocket component exists.
        return Engine.Components<EnemyRocket>().Count > 0;
    }

    [Fact]
    public void J28_RobotEnemies()
    {
        // The pause panel lists the robot star, which a robot killed by the player lights.
        string paused = Level(3, "click FightUIManager.PauseGame", "show", "click FightUIManager.ContinueGame", "wait 3");
        Assert.Contains("m_pauseGamePanel/StarText2: Destroy a Robot", paused);
        EnemyRobotMovement guard = Live<EnemyRobotMovement>("EnemyRobot").Single();
        Assert.False(guard.m_isActive);
        // The guard starts idle at z 9, checked to two decimal places.
        Assert.Equal(9f, guard.transform.position.z, 2);
        // Two FireInTheHole taps half a second apart and 4 s of waiting must wake the guard while
        // it still reads 120.
        Host.Then("click FightUIManager.FireInTheHole", "wait 0.5", "click FightUIManager.FireInTheHole", "wait 4");
        Assert.True(guard.m_isActive);
        Assert.Equal(120f, guard.GetComponent<EnemyRobotHealth>().GetCurrentHealthNum());
        float health = PlayerHealth.instance.m_currentHealth;
        // Its start point gives it no rockets.
        Assert.False(Host.Within(12f, RocketFlying));
        Host.Then("wait 4");
        Assert.True(guard.transform.position.z < 5f);
        Assert.True(PlayerHealth.instance.m_currentHealth < health);
        Host.Then("click FightUIManager.Attack", "wait 3", "click FightUIManager.StopAttack");
        Assert.True(guard.GetComponent<EnemyRobotHealth>().GetIsDead());
        Assert.True(FightUIManager.instance.m_star[2].activeSelf);

        Host.Then("wait 6", "click FightUIManager.Attack", "wait 0.2", "click FightUIManager.StopAttack");
        EnemyRobotMovement[] robots = Live<EnemyRobotMovement>("EnemyRobot").OrderBy(r => r.transform.position.z).ToArray();
        Assert.Equal(2, robots.Length);
        EnemyRobotHealth hurt = robots[0].GetComponent<EnemyRobotHealth>();
        float left = hurt.GetCurrentHealthNum();
        Assert.True(left < 120f);
        // AddBlood(0.01) must add 1.2, which is 0.01 of the 120 read earlier; checked to two
        // decimals.
        hurt.AddBlood(0.01f);
        Assert.Equal(left + 1.2f, hurt.GetCurrentHealthNum(), 2);
        Assert.False(robots[0].m_isActive);
        // After 2.5 s only the nearer robot (smaller z, index 0) is active and fires a rocket
        // within 12 s; killing it activates the other.
        Host.Then("wait 2.5");
        Assert.True(robots[0].m_isActive);
        Assert.False(robots[1].m_isActive);
        Assert.True(Host.Within(12f, RocketFlying));
        Host.Then("click FightUIManager.Attack", "wait 2.5", "click FightUIManager.StopAttack");
        Assert.True(robots[0].GetComponent<EnemyRobotHealth>().GetIsDead());
        Assert.True(robots[1].m_isActive);

        // Enemies due after a robot is removed still come: 4 s after its death, and 6 s after the start of one killed at once.
        EnemyStartPosition first = robots[0].GetInfo().GetComponent<EnemyStartPosition>(), second = robots[1].GetInfo().GetComponent<EnemyStartPosition>();
        // Second now waits for the death of first's enemy and spawns 4 s after it, and first's
        // next-enemy time is 6 s; the later waits of 4.5 s and 6.5 s are each just past those
        // times.
        second.m_isDeathToGenerateNextEnemy = true;
        second.m_afterDeathTimeToGenerateEnemy = 4f;
        second.m_deathEnemy = first.transform;
        first.m_timeToGenerateNextEnemy = 6f;
        robots[1].GetComponent<EnemyRobotHealth>().TakeDamage(10000f, true);
        Host.Then("wait 4.5");
        // Single also requires that exactly one robot carries the tag at this point, and that its
        // start point is first's.
        EnemyRobotMovement next = Live<EnemyRobotMovement>("EnemyRobot").Single();
        Assert.Equal(first.transform, next.GetInfo());
        next.GetComponent<EnemyRobotHealth>().TakeDamage(10000f, true);
        Host.Then("wait 6.5");
        Assert.Equal(second.transform, Live<EnemyRobotMovement>("EnemyRobot").Single().GetInfo());
    }

    [Fact]
    public void J29_DroneEnemies()
    {
        // This show runs right after the 3 s start, with no further wait.
        string paused = Level(4, "click FightUIManager.PauseGame", "show", "click FightUIManager.ContinueGame");
        Assert.Contains("m_pauseGamePanel/StarText2: Dstroy an unmanned plane", paused);
        EnemyUnmannedPlaneMove[] drones = Live<EnemyUnmannedPlaneMove>("EnemyUnmannedPlane");
        Assert.Equal(2, drones.Length);
        // At least one drone starts above height 2; by the time a rocket appears and the player is
        // hurt, both are between 0.3 and 2.
        Assert.Contains(drones, d => d.transform.position.y > 2f);
        float health = PlayerHealth.instance.m_currentHealth;
        Assert.True(Host.Within(12f, RocketFlying));
        Assert.True(PlayerHealth.instance.m_currentHealth < health);
        Assert.All(drones, d => Assert.InRange(d.transform.position.y, 0.3f, 2f));
        // Two rockets 0.5 s apart must kill exactly one drone, which lights the same star as the
        // robot kill.
        Host.Then("click FightUIManager.LaunchRocket", "wait 0.5", "click FightUIManager.LaunchRocket", "wait 1");
        EnemyUnmannedPlaneHealth blown = drones.Select(d => d.GetComponent<EnemyUnmannedPlaneHealth>()).Single(d => d.GetIsDead());
        Assert.True(FightUIManager.instance.m_star[2].activeSelf);
        EnemyUnmannedPlaneHealth shot = drones.Select(d => d.GetComponent<EnemyUnmannedPlaneHealth>()).Single(d => d != blown);
        Host.Then("wait 2", "click FightUIManager.Attack");
        Assert.True(Host.Within(4f, shot.GetIsDead));
        // Once gunfire kills the other drone, its rigidbody turns non-kinematic and it drops below
        // its height at death within 0.5 s.
        float height = shot.transform.position.y;
        Host.Then("click FightUIManager.StopAttack", "wait 0.5");
        Assert.False(shot.rigidbody.isKinematic);
        Assert.True(shot.transform.position.y < height);
    }
}
