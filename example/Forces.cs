// The fight levels' other forces: mercenaries and air support (Allies), robots and drones (Machines),
// the boss and medic prefabs, the boss missions (levels 5..7), the camera-follow point (level 8) and the
// medic behind a weak shelter (level 9).
using UnityEngine;

public static class Forces
{
    public static void Build(int level, SceneManager manager, Transform scene)
    {
        EnemyMovement human = manager.m_enemyType[0].GetComponent<EnemyMovement>();
        EnemyShoot boss = Fight.EnemyPrefab("Boss", human.m_bombPrefab, human.m_rocketPrefab).GetComponent<EnemyShoot>();
        // The boss's rifle hits hard enough to kill a mercenary.
        boss.m_damage = 40f;
        boss.m_headShotDamage = 80f;
        manager.m_enemyType[(int)HumanType.boss_9] = boss.gameObject;
        GameObject medic = Fight.EnemyPrefab("Medic", human.m_bombPrefab, human.m_rocketPrefab);
        EnemyMedical heal = medic.AddComponent<EnemyMedical>();
        heal.m_recoverPercent = 0.2f;
        heal.m_timeBetweenRecover = 1f;
        heal.m_recoverDistance = 8f;
        manager.m_enemyType[(int)HumanType.nurse_5 - 1] = medic;
        Allies.Build(level, manager, scene);
        Machines.Build(level, manager, scene);
        if (level >= 5 && level <= 7) Bosses(level, scene);
        else if (level == 8) Follow(scene);
        else if (level == 9) Medic(scene);
    }

    // Levels 5..7: the second mission's boss, with one add behind the other enemies, comes after one kill, after
    // that mission's first enemy dies, or on a timer.
    static void Bosses(int level, Transform scene)
    {
        MissionInfo mission = scene.Find("Mission2").GetComponent<MissionInfo>();
        mission.m_missionMode = MissionMode.boss;
        EnemyStartPosition boss = Fight.Enemy("Boss", mission.transform, 0f, 4f, HumanType.boss_9, GunType.rifle);
        boss.m_health = 300;
        mission.m_boss = boss.transform;
        mission.m_belongToBoss = new Transform[] { Fight.Enemy("Add1", mission.transform, 2f, 1f, HumanType.maleMercenary_1, GunType.rifle).transform };
        mission.m_belongToBossNum = 1;
        mission.m_isNumGenerateBoss = level == 5;
        mission.m_numToGenerateBoss = 1;
        mission.m_isDeathGenerateBoss = level == 6;
        mission.m_whichDeath = mission.m_firstEnemy;
        mission.m_isTimeGenerateBoss = level == 7;
        mission.m_afterTimeGenerateBoss = level == 7 ? 3f : 1f;
    }

    // Level 8: the first enemy's first point turns the camera on it in slow motion.
    static void Follow(Transform scene)
    {
        EnemyPathPoint point = scene.Find("Mission1/Enemy1/p1").GetComponent<EnemyPathPoint>();
        point.m_isCameraFollow = true;
        point.m_cameraTime = 1f;
    }

    // Level 9: the first mission's second enemy is a medic, and a weak shelter stands in the line of fire.
    static void Medic(Transform scene)
    {
        EnemyStartPosition medic = scene.Find("Mission1/Enemy2").GetComponent<EnemyStartPosition>();
        medic.m_myType = HumanType.nurse_5;
        medic.m_isCanBomb = false;
        medic.m_isCanCure = true;
        Transform shelter = scene.Find("Shelter");
        shelter.position = new Vector3(0f, 1.5f, -5f);
        shelter.GetComponent<ShelterHealth>().m_startHealth = 6f;
    }
}
