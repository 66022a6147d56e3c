// The player's allies in every fight level: the soldier and robot mercenaries with their mission points,
// and the bomber and missiles of the air support.
using UnityEngine;

/// <summary>
/// Build needs objects that Fight.Build makes before it calls Forces.Build: the player prefab in
/// manager.m_player, whose grenade the soldier reuses, and the "FightUI Root" HUD with its
/// UIConcentrate child. It also walks the Mission1, Mission2, ... transforms under scene.
/// </summary>
public static class Allies
{
    /// <summary>
    /// Nine bone names joined by '/'. Soldier splits the string and makes one nested object per
    /// name, so the muzzle ends up nine levels below the soldier root.
    /// </summary>
    const string Hand = "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand";

    public static void Build(int level, SceneManager manager, Transform scene)
    {
        // This is the component on the player prefab. Its bombPrefab is read here, and its
        // air-support fields are written further down.
        PlayerShootF player = manager.m_player.GetComponent<PlayerShootF>();
        // The allies' rocket: a slim trigger, so that one aimed at an enemy's feet lands beside him.
        GameObject rocket = Scene.Prefab("AllyRocket", typeof(Rigidbody), typeof(SphereCollider), typeof(PlayerRocket));
        // One chained assignment sets both isTrigger and isKinematic to true.
        rocket.GetComponent<Rigidbody>().isKinematic = rocket.GetComponent<SphereCollider>().isTrigger = true;
        rocket.GetComponent<SphereCollider>().radius = 0.1f;
        PlayerRocket blast = rocket.GetComponent<PlayerRocket>();
        // Speed 40 and blast radius 4 match the player's own rocket in Fight.Build. This prefab
        // differs only in its collider radius and its explosion effect and audio.
        blast.m_speed = 40f;
        blast.m_radius = 4f;
        blast.m_explodEffect = Fight.Effect("AllyRocketExplosion");
        blast.m_explodeAudio = Fight.Effect("AllyRocketExplosionAudio");
        // The soldier throws the player's grenade prefab and fires the ally rocket built above.
        GameObject soldier = Soldier(player.bombPrefab, rocket);
        // This replaces the three empty slots Fight.Build made. Slots 0 and 1 hold the very same
        // soldier prefab object, so both soldiers share one configuration.
        manager.m_mercenary = new GameObject[] { soldier, soldier, Robot(rocket) };
        // Each mission's ally points: Mercenary1 left of the covers, Mercenary2 right, Mercenary3 further left.
        for (int i = 1; scene.Find("Mission" + i) != null; i++)
        {
            // The loop ends at the first "MissionN" that Find can't return. With the two missions
            // Fight.Build makes, it runs for 1 and 2.
            Transform mission = scene.Find("Mission" + i);
            // This is the cover z. Fight.Mission puts every cover point at the mission's z, for
            // example -30 for Mission1.
            float z = mission.Find("PlayerPosition/p1").position.z;
            // Each Mercenary1..3 gets a child "p1" at world x -8, 8 or -12, y 0 and the cover z.
            // For Mission1, Mercenary1 sits at (-10, 0, -32) and its p1 at (-8, 0, -30), two units
            // ahead of it.
            for (int k = 0; k < 3; k++)
                Fight.Point("p1", mission.Find("Mercenary" + (k + 1)), new[] { -8f, 8f, -12f }[k], 0f, z, typeof(MercenaryPosPosture));
        }

        // One air strike. The bomber and missile prefabs below are stored on the player prefab.
        player.m_airSupportNum = 1;
        player.m_bomberMoveTime = 6f;
        player.m_bomberPrefab = Scene.Prefab("Bomber");
        player.m_missile = Scene.Prefab("Missile", typeof(Rigidbody), typeof(SphereCollider), typeof(BomberMissileMove));
        player.m_missile.GetComponent<SphereCollider>().isTrigger = true;
        BomberMissileMove missile = player.m_missile.GetComponent<BomberMissileMove>();
        // Damage 300, push 500 and radius 8 give a wider blast than the grenade's 6 or the
        // rockets' 4.
        missile.m_damage = 300f;
        missile.m_power = 500f;
        missile.m_radius = 8f;
        missile.m_explodeEffect = Fight.Effect("MissileExplosion");
        // Fight.Build names each HUD child after its type, which is why the path "UIConcentrate"
        // finds it.
        Scene.Root("FightUI Root").transform.Find("UIConcentrate").GetComponent<UIConcentrate>().m_concentrateCDTime = 10f;
    }

    // The soldier (Ids 0 and 1): shoots, throws grenades, fires rockets and heals the squad.
    static GameObject Soldier(GameObject grenade, GameObject rocket)
    {
        // Unlike the robot, the soldier carries a Rigidbody, which MercenaryHealth receives as
        // m_rigid below.
        GameObject soldier = Scene.Prefab("Soldier", typeof(Animator), typeof(NavMeshAgent), typeof(Rigidbody), typeof(MercenaryMove), typeof(MercenaryShoot), typeof(MercenaryHealth));
        soldier.tag = "mercenary";
        soldier.GetComponent<NavMeshAgent>().speed = 6f;
        Transform t = soldier.transform;
        // The head box, centred 1.7 up, spans 1.55 to 1.85. The body box, centred 1 up and 1.4
        // tall, spans 0.3 to 1.7, so the two overlap at the neck.
        Fight.Bone("Head", t, 1.7f, new Vector3(0.3f, 0.3f, 0.3f), "head");
        Fight.Bone("Body", t, 1f, new Vector3(0.6f, 1.4f, 0.4f), "Untagged");
        Transform hand = t;
        // Each pass makes the next bone a child of the previous one and moves hand down to it.
        // After the loop, hand is the "Bip001 R Hand" object.
        foreach (string bone in Hand.Split('/')) hand = Scene.Make(bone, hand).transform;
        // Only this last link is placed, and its position is relative to its parent, the forearm
        // object.
        hand.localPosition = new Vector3(0.2f, 1.4f, 0.5f);
        MercenaryMove move = soldier.GetComponent<MercenaryMove>();
        move.m_bombPrefab = grenade;
        move.m_rocketPrefab = rocket;
        // Both grenade and rocket attacks are on, with cooldowns of 8 and 12.
        move.m_isCanBomb = move.m_isCanRocket = true;
        move.m_bombCoolDownTime = 8f;
        move.m_rocketCoolDownTime = 12f;
        Scene.Fill(move, "-m_rocket");
        MercenaryShoot shoot = soldier.GetComponent<MercenaryShoot>();
        // Bullets leave from the end of the bone chain.
        shoot.m_muzzle = hand.gameObject;
        shoot.m_bulletNum = 30;
        shoot.m_damage = 20f;
        shoot.m_offset = new Vector3(0f, -3.6f, 0f);
        shoot.m_bulletHole = Fight.Effect("MercenaryBulletHole");
        shoot.m_shotMetalParticle = Fight.Effect("MercenaryHitMetal");
        shoot.m_shotShelterParticle = Fight.Effect("MercenaryHitShelter");
        // The ":4" entries give four-element arrays, just as the ":2" entries elsewhere are
        // indexed 0 and 1.
        Scene.Fill(shoot, "-m_gun:4 -m_gunFire:4");
        MercenaryHealth health = soldier.GetComponent<MercenaryHealth>();
        health.m_startingHealth = 300;
        health.m_armor = 0.2f;
        health.m_isCanCure = true;
        health.m_cureCoolDownTime = 10f;
        // This is the same Rigidbody the prefab was made with, and its mass of 100 is set through
        // this reference.
        health.m_rigid = soldier.GetComponent<Rigidbody>();
        health.m_rigid.mass = 100f;
        Scene.Fill(health, "-m_addBloodParticle");
        return soldier;
    }

    // The robot (Id 2): walks, shoots from two barrels and fires rockets from its shoulders.
    static GameObject Robot(GameObject rocket)
    {
        // There is no Rigidbody here, so the robot's single hit box has none either.
        GameObject robot = Scene.Prefab("RobotMercenary", typeof(Animator), typeof(NavMeshAgent), typeof(MercenaryRobotMove), typeof(MercenaryRobotShoot), typeof(MercenaryRobotHealth));
        robot.tag = "MercenaryRobot";
        robot.GetComponent<NavMeshAgent>().speed = 4f;
        // A plain box rather than a ragdoll bone: centred 1.2 up and 2.4 tall, it spans from the
        // ground to 2.4 on the robot's layer.
        Fight.Box("Body", robot.transform, 1.2f, new Vector3(1.2f, 2.4f, 1f), "Untagged");
        MercenaryRobotShoot shoot = robot.GetComponent<MercenaryRobotShoot>();
        shoot.m_damage = 40f;
        shoot.m_offset = 2.5f;
        shoot.m_rocketCoolDownTime = 6f;
        shoot.m_rocketPrefab = rocket;
        shoot.m_gunLine = Fight.Effect("RobotGunLine", typeof(LineRenderer));
        shoot.m_bulletHole = Fight.Effect("RobotBulletHole");
        shoot.m_shotMetalParticle = Fight.Effect("RobotHitMetal");
        shoot.m_shotShelterParticle = Fight.Effect("RobotHitShelter");
        // After Fill, the two muzzles, the two gun-fire objects and the two rocket points exist.
        // The positions below can only be set after this call.
        Scene.Fill(shoot, "m_muzzle1 m_muzzzle2 -m_gunFire1 -m_gunFire2 m_rocketPos:2");
        // The barrels sit 0.5 to each side, 1.8 up and 0.8 forward.
        shoot.m_muzzle1.localPosition = new Vector3(0.5f, 1.8f, 0.8f);
        shoot.m_muzzzle2.localPosition = new Vector3(-0.5f, 1.8f, 0.8f);
        // Each gun-fire effect copies its barrel's position, so these lines must follow the two
        // muzzle lines.
        shoot.m_gunFire1.transform.localPosition = shoot.m_muzzle1.localPosition;
        shoot.m_gunFire2.transform.localPosition = shoot.m_muzzzle2.localPosition;
        // The rocket points sit 0.7 to each side at 2.6, above the 2.4 top of the hit box.
        shoot.m_rocketPos[0].localPosition = new Vector3(0.7f, 2.6f, 0.8f);
        shoot.m_rocketPos[1].localPosition = new Vector3(-0.7f, 2.6f, 0.8f);
        MercenaryRobotHealth health = robot.GetComponent<MercenaryRobotHealth>();
        // 800 health, against the soldier's 300.
        health.m_startHealth = 800f;
        health.m_material = new Material();
        health.m_explodeEffect = Fight.Effect("RobotExplosion");
        Scene.Fill(health, "-m_addBloodParticle m_bodyMaterial m_eyeParticle:2 m_beingHitAudio:2");
        health.m_bodyMaterial.AddComponent<Renderer>();
        return robot;
    }
}
