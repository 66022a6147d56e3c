// The robot enemies (level 3) and the drone enemies (level 4): their prefabs in every fight level's
// m_enemyType (robot type 8 at index 7, drone type 11 at index 10) and, in their level, the missions'
// enemy start points turned into robots and drones.
using UnityEngine;

/// <summary>
/// Build reads the human enemy prefab from m_enemyType[0], so it must run after Fight.Build has
/// filled that array. It also needs Mission1 and Mission2 under scene.
/// </summary>
public static class Machines
{
    // The drone shoots past its own layer, which EnemyUnmannedPlaneShoot fixes at 11.
    public const int DroneLayer = 11;

    /// <summary>
    /// The robot and drone prefabs are made in every level; only levels 3 and 4 turn the missions'
    /// start points into machines.
    /// </summary>
    public static void Build(int level, SceneManager manager, Transform scene)
    {
        // A new rocket that reuses the human enemy rocket's explosion effect and audio. The robot
        // and the drone share it.
        GameObject rocket = RocketPrefab(manager.m_enemyType[0].GetComponent<EnemyMovement>().m_rocketPrefab.GetComponent<EnemyRocket>());
        manager.m_enemyType[(int)HumanType.jijia_8 - 1] = RobotPrefab(rocket);
        manager.m_enemyType[(int)HumanType.unmannedPlane_11 - 1] = DronePrefab(rocket);
        Transform first = scene.Find("Mission1"), second = scene.Find("Mission2");
        if (level == 3)
        {
            // Mission 1: a robot asleep until one kill; mission 2: one woken by a hit, one by the first's death.
            EnemyRobotStartInfo guard = Robot(first.Find("Enemy2"));
            // Mission 1's second enemy wakes after one kill.
            guard.m_isNumToAwake = true;
            guard.m_numToAwake = 1;
            // Mission 2's first robot wakes when hurt. Its transform is the one the robot below
            // waits on.
            Robot(second.Find("Enemy1")).m_isBeingHurtAwake = true;
            EnemyRobotStartInfo avenger = Robot(second.Find("Enemy2"));
            avenger.m_isKillAwake = true;
            avenger.m_killWhoToAwake = second.Find("Enemy1");
        }
        else if (level == 4)
        {
            // All four start points of the two missions become drones, two per mission.
            foreach (Transform mission in new[] { first, second })
                foreach (string name in new[] { "Enemy1", "Enemy2" }) Drone(mission.Find(name));
        }
    }

    /// <summary>
    /// Sets the type and adds a robot start info to the start point. Each direct child (p1 and x1
    /// from Fight.Enemy) gets a point info with wait 3, stand-shoot rate 1 and walk-shoot rate 0.5.
    /// The start info is returned so the caller can set how the robot wakes.
    /// </summary>
    static EnemyRobotStartInfo Robot(Transform start)
    {
        EnemyStartPosition info = start.GetComponent<EnemyStartPosition>();
        info.m_myType = HumanType.jijia_8;
        // Replaces the plain instance that Fight.Enemy assigned.
        info.m_robotInfo = start.gameObject.AddComponent<EnemyRobotStartInfo>();
        foreach (Transform p in start)
        {
            EnemyRobotPointInfo point = p.gameObject.AddComponent<EnemyRobotPointInfo>();
            point.m_waitTime = 3f;
            point.m_standShootRate = 1f;
            point.m_walkShootRate = 0.5f;
        }
        return info.m_robotInfo;
    }

    // A drone start point high above its path, which runs at the aim's height.
    static void Drone(Transform start)
    {
        start.GetComponent<EnemyStartPosition>().m_myType = HumanType.unmannedPlane_11;
        start.GetComponent<EnemyStartPosition>().m_isCanRocket = true;
        // Raising the start by 6 carries its child path points up with it; the loop then lowers
        // each by 4.8, a net rise of 1.2. For mission 1's Enemy1, the start goes from (0, 0, 6) to
        // (0, 6, 6), p1 ends at (0, 1.2, 0) and x1 at (0, 1.2, 1).
        start.position += new Vector3(0f, 6f, 0f);
        foreach (Transform p in start) p.position -= new Vector3(0f, 4.8f, 0f);
    }

    // A rocket as thin as the machines' launch height needs, so that it flies down to the player's cover.
    static GameObject RocketPrefab(EnemyRocket human)
    {
        // A kinematic trigger with a 0.1 collider and blast radius 6, the same reach as the
        // grenades.
        GameObject rocket = Scene.Prefab("MachineRocket", typeof(Rigidbody), typeof(SphereCollider), typeof(EnemyRocket));
        rocket.GetComponent<Rigidbody>().isKinematic = true;
        rocket.GetComponent<SphereCollider>().isTrigger = true;
        rocket.GetComponent<SphereCollider>().radius = 0.1f;
        rocket.GetComponent<EnemyRocket>().m_radius = 6f;
        rocket.GetComponent<EnemyRocket>().m_explodeEffect = human.m_explodeEffect;
        rocket.GetComponent<EnemyRocket>().m_explodeAudio = human.m_explodeAudio;
        return rocket;
    }

    /// <summary>
    /// The enemy robot. Its layer is set before the bones so they take layer 9.
    /// </summary>
    static GameObject RobotPrefab(GameObject rocket)
    {
        GameObject robot = Scene.Prefab("Robot", typeof(NavMeshAgent), typeof(Animator), typeof(EnemyRobotHealth), typeof(EnemyRobotShoot), typeof(EnemyRobotMovement), typeof(EnemyHitRate));
        robot.tag = "EnemyRobot";
        robot.layer = Fight.EnemyLayer;
        // NavMesh speed 2, half the human enemy's 4.
        robot.GetComponent<NavMeshAgent>().speed = 2f;
        // The head box, centred 2.3 up, spans 2.05 to 2.55. The body box, centred 1.1 up and 1.9
        // tall, spans 0.15 to 2.05, so the two touch at 2.05.
        Fight.Bone("Head", robot.transform, 2.3f, new Vector3(0.6f, 0.5f, 0.6f), "head");
        Fight.Bone("Body", robot.transform, 1.1f, new Vector3(1.4f, 1.9f, 1f), "Untagged");
        robot.GetComponent<EnemyRobotMovement>().m_timeToChangeTarget = 5f;
        EnemyRobotShoot shoot = robot.GetComponent<EnemyRobotShoot>();
        // 30 bullets at 3 damage, and 6 for a head shot.
        shoot.m_allBulletNum = 30;
        shoot.m_damage = 3f;
        shoot.m_headShotDamage = 6f;
        shoot.m_leagueLayer = Fight.EnemyLayer;
        shoot.m_rocketCoolDownTime = 8f;
        shoot.m_rocketPrefab = rocket;
        shoot.m_bulletHole = Fight.Effect("RobotBulletHole");
        shoot.m_gunFireLine = Fight.Effect("RobotGunFireLine", typeof(LineRenderer));
        shoot.m_shotMetalParticle = Fight.Effect("RobotHitMetal");
        shoot.m_shotShelterParticle = Fight.Effect("RobotHitShelter");
        HitRate(robot.GetComponent<EnemyHitRate>());
        // Fill makes the muzzle, two fire objects, the gun sound and two rocket points. The
        // positions set below need these objects.
        Scene.Fill(shoot, "m_muzzle1 -m_fire1 -m_fire2 m_gunSound m_rocketPos:2");
        shoot.m_muzzle1.localPosition = new Vector3(0.8f, 1.4f, 0.8f);
        // Both fire effects sit at the single muzzle: 0.8 right, 1.4 up and 0.8 forward.
        shoot.m_fire1.transform.localPosition = shoot.m_fire2.transform.localPosition = shoot.m_muzzle1.localPosition;
        // The rocket points sit 0.6 to each side at 2.2, below the head box.
        shoot.m_rocketPos[0].localPosition = new Vector3(-0.6f, 2.2f, 0.8f);
        shoot.m_rocketPos[1].localPosition = new Vector3(0.6f, 2.2f, 0.8f);
        EnemyRobotHealth health = robot.GetComponent<EnemyRobotHealth>();
        health.m_explodeEffect = Fight.Effect("RobotExplosion");
        Scene.Fill(health, "m_bodyMaterial -m_eyeParticle:2 m_awakeAudio -m_addBloodParticle m_beingHitAudio:2");
        health.m_bodyMaterial.AddComponent<Renderer>();
        return robot;
    }

    /// <summary>
    /// Unlike the robot, the drone goes on layer 11 rather than 9. It uses one 1.6 by 0.8 by 1.6
    /// box on a kinematic Rigidbody instead of bones.
    /// </summary>
    static GameObject DronePrefab(GameObject rocket)
    {
        GameObject drone = Scene.Prefab("Drone", typeof(BoxCollider), typeof(Rigidbody), typeof(EnemyUnmannedPlaneMove), typeof(EnemyUnmannedPlaneShoot), typeof(EnemyUnmannedPlaneHealth), typeof(EnemyHitRate));
        drone.tag = "EnemyUnmannedPlane";
        drone.layer = DroneLayer;
        drone.GetComponent<BoxCollider>().size = new Vector3(1.6f, 0.8f, 1.6f);
        drone.GetComponent<Rigidbody>().isKinematic = true;
        // Heavy, so the push of a killing shot (its direction times 10000) only tips it before it falls.
        drone.GetComponent<Rigidbody>().mass = 500f;
        EnemyUnmannedPlaneMove move = drone.GetComponent<EnemyUnmannedPlaneMove>();
        move.m_moveSpeed = 4f;
        move.m_rocketPrefab = rocket;
        move.m_rocketCoolDownTime = 8f;
        move.m_timeToChangeTarget = 5f;
        // Fill creates the muzzle, which is placed 0.5 below and 0.9 ahead of the centre. The
        // shoot component gets that same transform, and the gun fire is placed there.
        Scene.Fill(move, "m_muzzle");
        move.m_muzzle.localPosition = new Vector3(0f, -0.5f, 0.9f);
        EnemyUnmannedPlaneShoot shoot = drone.GetComponent<EnemyUnmannedPlaneShoot>();
        shoot.m_muzzle = move.m_muzzle;
        shoot.m_damage = 2f;
        shoot.m_headShotDamage = 4f;
        shoot.m_offset = 0.1f;
        shoot.m_bulletHole = Fight.Effect("DroneBulletHole");
        shoot.m_gunFireLine = Fight.Effect("DroneGunFireLine", typeof(LineRenderer));
        shoot.m_shotMetalParticle = Fight.Effect("DroneHitMetal");
        shoot.m_shotShelterParticle = Fight.Effect("DroneHitShelter");
        HitRate(drone.GetComponent<EnemyHitRate>());
        Scene.Fill(shoot, "-m_gunFire m_gunSound");
        shoot.m_gunFire.transform.localPosition = move.m_muzzle.localPosition;
        EnemyUnmannedPlaneHealth health = drone.GetComponent<EnemyUnmannedPlaneHealth>();
        health.m_explodeEffect = Fight.Effect("DroneExplosion");
        Scene.Fill(health, "m_beingHitAudio:2");
        return drone;
    }

    /// <summary>
    /// The same rates EnemyPrefab gives the human enemies, adding up to 1.0.
    /// </summary>
    static void HitRate(EnemyHitRate rate)
    {
        rate.m_hitHead = 0.1f;
        rate.m_hitSpine = 0.5f;
        rate.m_none = 0.4f;
    }
}
