// Levels 1..24, the fight scenes: covers, missions with their enemy start points and paths, the player
// and enemy prefabs, the camera, the fight HUD and the sound singletons, laid out so that the aim at
// screen centre (along +Z from the covers) meets the enemies.
using System;
using UnityEngine;

/// <summary>
/// Build is the entry point for a fight level. It makes the projectile prefabs, the scene with two
/// missions and props, the camera, the HUD, the sound objects and the SceneManager. Only then does
/// it hand over to Forces.Build and Story.Build, which locate those objects by name and path.
/// </summary>
public static class Fight
{
    /// <summary>
    /// The enemy prefabs and the robot prefab in Machines go on this layer, and EnemyShoot's
    /// m_leagueLayer gets the same value. Box copies a parent's layer to its colliders.
    /// </summary>
    public const int EnemyLayer = 9;

    /// <summary>
    /// Setting transform.position places the object in world coordinates, so x, y and z don't
    /// depend on where the parent stands.
    /// </summary>
    public static GameObject Point(string name, Transform parent, float x, float y, float z, params Type[] components)
    {
        GameObject go = Scene.Make(name, parent, components);
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Unlike Point, the offset is local: the box sits y above its parent's origin. It takes the
    /// parent's layer at the moment of the call, so a prefab's layer must be set before its boxes
    /// are made, as EnemyPrefab and Machines.RobotPrefab do.
    /// </summary>
    public static BoxCollider Box(string name, Transform parent, float y, Vector3 size, string tag)
    {
        BoxCollider box = Scene.Make<BoxCollider>(name, parent);
        box.transform.localPosition = new Vector3(0f, y, 0f);
        box.size = size;
        box.tag = tag;
        box.gameObject.layer = parent.gameObject.layer;
        return box;
    }

    // A body part: a collider with a kinematic rigidbody, as a ragdoll bone.
    public static Transform Bone(string name, Transform parent, float y, Vector3 size, string tag)
    {
        // The kinematic Rigidbody goes on the box's own object. The transform is returned so that
        // PlayerPrefab can collect its six bones.
        BoxCollider box = Box(name, parent, y, size, tag);
        box.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        return box.transform;
    }

    /// <summary>
    /// Every effect prefab made through here carries an AutoDestroy with m_time 1.
    /// </summary>
    public static GameObject Effect(string name, params Type[] components)
    {
        GameObject effect = Scene.Prefab(name, components);
        effect.AddComponent<AutoDestroy>();
        effect.GetComponent<AutoDestroy>().m_time = 1f;
        return effect;
    }

    /// <summary>
    /// Makes a start point 6 beyond its two path points, all in world coordinates. For
    /// Enemy("Enemy2", mission, 0, 3, ...), the start is at (0, 0, 9), p1 at (0, 0, 3) and x1 at
    /// (0, 0, 4).
    /// </summary>
    public static EnemyStartPosition Enemy(string name, Transform mission, float x, float z, HumanType type, GunType gun)
    {
        EnemyStartPosition start = Point(name, mission, x, 0f, z + 6f, typeof(EnemyStartPosition)).GetComponent<EnemyStartPosition>();
        start.m_myType = type;
        start.m_gunType = gun;
        // Every enemy start begins at 120 health; Forces raises the boss to 300.
        start.m_health = 120;
        start.m_name = name;
        start.m_headPic = PicType.normal;
        start.m_buff = BuffType.non;
        start.m_color = Color.white;
        // A plain instance; Machines.Robot replaces it with a component when it turns this point
        // into a robot.
        start.m_robotInfo = new EnemyRobotStartInfo();
        // p1 waits 3 and shoots left; x1, one unit further on, waits 3 and shoots right. Both are
        // children of the start point and move with it, which Machines.Drone relies on.
        EnemyPathPoint p1 = Point("p1", start.transform, x, 0f, z, typeof(EnemyPathPoint)).GetComponent<EnemyPathPoint>();
        p1.m_waitTime = 3f;
        p1.m_shootLeftRate = 1f;
        EnemyPathPoint x1 = Point("x1", start.transform, x, 0f, z + 1f, typeof(EnemyPathPoint)).GetComponent<EnemyPathPoint>();
        x1.m_waitTime = 3f;
        x1.m_shootRightRate = 1f;
        return start;
    }

    /// <summary>
    /// Each mission gets three cover points 4 apart and three mercenary points 2 apart, placed 2
    /// behind the covers. With z = -30, the covers are at x -4, 0 and 4 at z -30, and Mercenary1..3
    /// are at x -10, -8 and -6 at z -32.
    /// </summary>
    public static MissionInfo Mission(Transform scene, int number, float z)
    {
        MissionInfo mission = Scene.Make<MissionInfo>("Mission" + number, scene);
        mission.m_missionMode = MissionMode.classic;
        // Two enemies, matching the two Enemy calls Build makes for each mission.
        mission.m_enemyNum = 2;
        mission.m_thePointNumPlayerBeing = 2;
        Transform covers = Scene.Make("PlayerPosition", mission.transform).transform;
        for (int i = 0; i < 3; i++) Point("p" + (i + 1), covers, i * 4f - 4f, 0f, z);
        for (int i = 0; i < 3; i++) Point("Mercenary" + (i + 1), mission.transform, i * 2f - 10f, 0f, z - 2f);
        return mission;
    }

    /// <summary>
    /// The player's prefab, given the player's rocket and grenade. Allies later reads its grenade
    /// and writes its air-support fields.
    /// </summary>
    static GameObject PlayerPrefab(GameObject rocket, GameObject grenade)
    {
        GameObject player = Scene.Prefab("Player", typeof(Animator), typeof(NavMeshAgent), typeof(Rigidbody), typeof(PlayerMovementsF), typeof(PlayerShootF), typeof(PlayerHealth));
        player.tag = "Player";
        player.GetComponent<Rigidbody>().isKinematic = true;
        // NavMesh speed 8, faster than the soldier's 6 and the enemy's 4.
        player.GetComponent<NavMeshAgent>().speed = 8f;
        Transform t = player.transform;
        PlayerMovementsF move = player.GetComponent<PlayerMovementsF>();
        // Six bones in this order: head, left arm, right arm, spine, left foot, right foot.
        move.m_bodyPosition = new Transform[] {
            Bone("Head", t, 1.7f, new Vector3(0.3f, 0.3f, 0.3f), "head"), Bone("LeftArm", t, 1.3f, new Vector3(0.2f, 0.5f, 0.2f), "Untagged"),
            Bone("RightArm", t, 1.3f, new Vector3(0.2f, 0.5f, 0.2f), "Untagged"), Bone("Spine", t, 1.1f, new Vector3(0.5f, 0.7f, 0.3f), "Untagged"),
            Bone("LeftFoot", t, 0.4f, new Vector3(0.2f, 0.8f, 0.2f), "Untagged"), Bone("RightFoot", t, 0.4f, new Vector3(0.2f, 0.8f, 0.2f), "Untagged") };
        Scene.Fill(move, "-m_interphone");
        PlayerHealth health = player.GetComponent<PlayerHealth>();
        health.m_startingHealth = 100f;
        health.m_rigid = player.GetComponent<Rigidbody>();
        Scene.Fill(health, "-m_addBloodParticle");
        PlayerShootF shoot = player.GetComponent<PlayerShootF>();
        shoot.m_rocketPrefab = rocket;
        shoot.bombPrefab = grenade;
        shoot.m_timeReachGunMaxOffset = 1f;
        shoot.m_bombWaitTime = 5f;
        shoot.m_rocketWaitTime = 5f;
        shoot.m_gunFireLength = 2f;
        shoot.m_gunLine = Effect("GunLine", typeof(LineRenderer));
        shoot.m_gunFireLine = Effect("GunFireLine", typeof(LineRenderer));
        shoot.m_hitGroundPrefab = Effect("HitGround");
        shoot.m_shotMetalParticle = Effect("HitMetal");
        shoot.m_shotShelterParticle = Effect("HitShelter");
        shoot.m_beingShotBloodPrefab = new GameObject[] { Effect("Blood") };
        // Fills 21 guns, 21 gun-fire objects and 5 fire effects. The two create points are made
        // here and placed below.
        Scene.Fill(shoot, "-m_guns:21 -m_gunFire:21 -fireEffect:5 m_bombCreatePos m_rocketCreatePos -m_rocketMagazine");
        // Grenades and rockets start from the same point: 0.3 right, 1.6 up and 0.6 forward.
        shoot.m_bombCreatePos.localPosition = new Vector3(0.3f, 1.6f, 0.6f);
        shoot.m_rocketCreatePos.localPosition = new Vector3(0.3f, 1.6f, 0.6f);
        return player;
    }

    /// <summary>
    /// Called once for "Enemy" here and again for "Boss" and "Medic" in Forces. Each call makes a
    /// separate prefab, which Forces then changes.
    /// </summary>
    public static GameObject EnemyPrefab(string name, GameObject grenade, GameObject rocket)
    {
        GameObject enemy = Scene.Prefab(name, typeof(NavMeshAgent), typeof(Animator), typeof(EnemyMovement), typeof(EnemyShoot), typeof(EnemyHumanHealth), typeof(EnemyHitRate));
        enemy.tag = "enemy";
        // The layer is set before the bones so that Box copies layer 9 onto the head and body
        // colliders.
        enemy.layer = EnemyLayer;
        enemy.GetComponent<NavMeshAgent>().speed = 4f;
        Transform t = enemy.transform;
        Bone("Head", t, 1.7f, new Vector3(0.3f, 0.3f, 0.3f), "head");
        Bone("Body", t, 1f, new Vector3(0.6f, 1.4f, 0.4f), "Untagged");
        EnemyMovement move = enemy.GetComponent<EnemyMovement>();
        move.m_bombPrefab = grenade;
        move.m_rocketPrefab = rocket;
        move.m_timeToChangeTarget = 5f;
        move.m_throwBombTime = 1f;
        move.m_launchRocketTime = 1f;
        move.m_bombCoolDownTime = 8f;
        move.m_rocketCoolDownTime = 8f;
        // Fill creates m_muzzle. The next lines place it and hand the same transform to
        // EnemyShoot, so moving and shooting use one muzzle.
        Scene.Fill(move, "m_muzzle m_bombCreatePos -m_rocket");
        move.m_muzzle.localPosition = new Vector3(0f, 1.4f, 0.5f);
        EnemyShoot shoot = enemy.GetComponent<EnemyShoot>();
        shoot.m_allBulletNum = 10;
        shoot.m_leagueLayer = EnemyLayer;
        shoot.m_muzzle = move.m_muzzle;
        // 2 per bullet and 4 for a head shot; Forces gives the boss 40 and 80.
        shoot.m_damage = 2f;
        shoot.m_headShotDamage = 4f;
        shoot.m_bulletHole = Effect("BulletHole");
        shoot.m_gunFireLine = Effect("EnemyGunFireLine", typeof(LineRenderer));
        shoot.m_gunLine = Effect("EnemyGunLine", typeof(LineRenderer));
        shoot.m_gunRedLine = Scene.Prefab("RedLine", typeof(LineRenderer));
        shoot.m_shotMetalParticle = Effect("EnemyHitMetal");
        shoot.m_shotShelterParticle = Effect("EnemyHitShelter");
        shoot.m_beingShotBloodPrefab = new GameObject[] { Effect("PlayerBlood") };
        Scene.Fill(shoot, "-m_gun:4 -m_gunFire:4 m_gunSound:4");
        EnemyHitRate rate = enemy.GetComponent<EnemyHitRate>();
        // The three rates add up to 1.0: 0.1 head, 0.5 spine and 0.4 none.
        rate.m_hitHead = 0.1f;
        rate.m_hitSpine = 0.5f;
        rate.m_none = 0.4f;
        EnemyHumanHealth health = enemy.GetComponent<EnemyHumanHealth>();
        health.m_recoverPercent = 0.1f;
        health.m_recoverCoolDownTime = 3f;
        Scene.Fill(health, "-m_bloodEffect m_deadAudio");
        return enemy;
    }

    /// <summary>
    /// The order matters. Projectile prefabs come first because the player and enemy prefabs take
    /// them. Missions must exist before Forces, which finds them by name, and the HUD before
    /// Allies, which looks up its UIConcentrate.
    /// </summary>
    public static void Build(int level)
    {
        GameObject grenade = Scene.Prefab("Grenade", typeof(Rigidbody), typeof(SphereCollider), typeof(BombSelf));
        grenade.GetComponent<Rigidbody>().isKinematic = true;
        // The grenade's collider is solid with radius 0.2, and its blast reaches 6.
        grenade.GetComponent<SphereCollider>().radius = 0.2f;
        BombSelf bomb = grenade.GetComponent<BombSelf>();
        bomb.m_radius = 6f;
        bomb.bombEffect = Effect("Explosion");
        bomb.m_explodeAudio = Effect("ExplosionAudio");
        // The player's rocket: a kinematic trigger at speed 40 with blast radius 4.
        GameObject rocket = Scene.Prefab("Rocket", typeof(Rigidbody), typeof(SphereCollider), typeof(PlayerRocket));
        rocket.GetComponent<Rigidbody>().isKinematic = true;
        rocket.GetComponent<PlayerRocket>().m_speed = 40f;
        rocket.GetComponent<PlayerRocket>().m_radius = 4f;
        rocket.GetComponent<SphereCollider>().isTrigger = true;
        rocket.GetComponent<PlayerRocket>().m_explodEffect = Effect("RocketExplosion");
        rocket.GetComponent<PlayerRocket>().m_explodeAudio = Effect("RocketExplosionAudio");
        GameObject enemyGrenade = Scene.Prefab("EnemyGrenade", typeof(Rigidbody), typeof(SphereCollider), typeof(EnemyBomb));
        enemyGrenade.GetComponent<Rigidbody>().isKinematic = true;
        EnemyBomb enemyBomb = enemyGrenade.GetComponent<EnemyBomb>();
        enemyBomb.m_radius = 6f;
        enemyBomb.m_bombEffect = Effect("EnemyExplosion");
        enemyBomb.m_explodeAudio = Effect("EnemyExplosionAudio");
        // The enemy grenade carries its own AudioSource, used for the sound before it explodes.
        enemyBomb.m_readyToExplodeAudio = enemyGrenade.AddComponent<AudioSource>();
        // Machines builds a separate rocket for robots and drones that copies this one's effect
        // and audio.
        GameObject enemyRocket = Scene.Prefab("EnemyRocket", typeof(Rigidbody), typeof(SphereCollider), typeof(EnemyRocket));
        enemyRocket.GetComponent<Rigidbody>().isKinematic = true;
        enemyRocket.GetComponent<SphereCollider>().isTrigger = true;
        enemyRocket.GetComponent<EnemyRocket>().m_explodeEffect = Effect("EnemyRocketExplosion");
        enemyRocket.GetComponent<EnemyRocket>().m_explodeAudio = Effect("EnemyRocketExplosionAudio");

        Transform scene = Scene.Make("Scene", null).transform;
        Point("StartPosition", scene, 0f, 0f, -40f);
        Point("EndPosition", scene, 0f, 0f, -50f);
        // Centred 0.5 down and 1 thick, the ground's top face lies at y 0, where every point made
        // with y 0 stands. At 400 wide, it spans x and z from -200 to 200.
        BoxCollider ground = Box("Ground", scene, -0.5f, new Vector3(400f, 1f, 400f), "Untagged");
        // Mission 1's covers are at z -30. Enemy1 starts at (0, 0, 6) with path (0, 0, 0) and (0,
        // 0, 1); Enemy2 starts at (0, 0, 9) with path (0, 0, 3) and (0, 0, 4).
        MissionInfo first = Mission(scene, 1, -30f);
        first.m_firstEnemy = Enemy("Enemy1", first.transform, 0f, 0f, HumanType.maleMercenary_1, GunType.rifle).transform;
        EnemyStartPosition thrower = Enemy("Enemy2", first.transform, 0f, 3f, HumanType.maleMercenary_1, GunType.rifle);
        thrower.m_isCanBomb = true;
        // Enemy1 names Enemy2 as its timed follower, due 2 after it.
        first.m_firstEnemy.GetComponent<EnemyStartPosition>().m_timeEnemy = thrower.transform;
        first.m_firstEnemy.GetComponent<EnemyStartPosition>().m_timeToGenerateNextEnemy = 2f;
        // Mission 2's covers are at z -25, five units closer to the enemies.
        MissionInfo second = Mission(scene, 2, -25f);
        EnemyStartPosition launcher = Enemy("Enemy1", second.transform, 0f, 0f, HumanType.maleMercenary_1, GunType.rifle);
        launcher.m_isCanRocket = true;
        second.m_firstEnemy = launcher.transform;
        EnemyStartPosition sniper = Enemy("Enemy2", second.transform, 0f, 3f, HumanType.maleMercenary_1, GunType.sniperRifle);
        launcher.m_timeEnemy = sniper.transform;
        launcher.m_timeToGenerateNextEnemy = 2f;
        // At 10 wide, 1 high and 0.5 deep, centred at (0, 0.5, -28.5), it covers x -5 to 5 and y 0
        // to 1. That puts it 1.5 ahead of mission 1's covers and behind mission 2's. Forces moves
        // it and lowers its health in level 9.
        GameObject shelter = Point("Shelter", scene, 0f, 0.5f, -28.5f, typeof(BoxCollider), typeof(Rigidbody), typeof(ShelterHealth));
        shelter.tag = "Shelter";
        shelter.GetComponent<ShelterHealth>().m_startHealth = 300f;
        shelter.GetComponent<ShelterHealth>().m_breakParticle = Effect("ShelterBreak");
        shelter.GetComponent<BoxCollider>().size = new Vector3(10f, 1f, 0.5f);
        // At (3, 0.6, 2) it stands about 3.7 from the first enemy's path point at the origin,
        // inside its radius of 6.
        GameObject barrel = Point("FuelTank", scene, 3f, 0.6f, 2f, typeof(BoxCollider), typeof(FuelTank));
        barrel.tag = "FuelTank";
        barrel.GetComponent<FuelTank>().m_startHealth = 20f;
        barrel.GetComponent<FuelTank>().m_damage = 200f;
        barrel.GetComponent<FuelTank>().m_power = 300f;
        barrel.GetComponent<FuelTank>().m_radius = 6f;
        barrel.GetComponent<FuelTank>().m_explodeEffect = Effect("BarrelExplosion");
        barrel.GetComponent<FuelTank>().m_explodeAudio = Effect("BarrelExplosionAudio");
        // A metal crate to the right of the covers.
        GameObject metal = Point("MetalCrate", scene, 9f, 1.25f, -19f, typeof(BoxCollider), typeof(MetalSound));
        metal.tag = "Metal";
        metal.GetComponent<BoxCollider>().size = new Vector3(3f, 2.5f, 3f);
        Scene.Fill(metal.GetComponent<MetalSound>(), "m_sound:2");
        // A separate root, not under Scene. Its three points stand 30 up at z 170, 230 and 290.
        Transform bomber = Scene.Make("BomberPosition", null).transform;
        // AirSupport puts the root 200 behind the player, so the middle point is above the enemies.
        for (int i = 0; i < 3; i++) Point("p" + (i + 1), bomber, 0f, 30f, 170f + 60f * i);

        GameObject controller = Scene.Make("GameController", null, typeof(AnimatorHashID));
        controller.tag = "GameController";
        // The camera follows at distance 4 and height 2.2, tilted 2 degrees down.
        Camera camera = Scene.Make("Main Camera", null, typeof(Camera), typeof(CameraTest)).GetComponent<Camera>();
        camera.tag = "MainCamera";
        CameraTest follow = camera.GetComponent<CameraTest>();
        follow.m_distance = 4f;
        follow.m_height = 2.2f;
        camera.transform.rotation = Quaternion.Euler(2f, 0f, 0f);
        follow.m_moveDamping = 5f;

        Transform ui = Scene.Make("FightUI Root", null).transform;
        Camera uiCamera = Scene.Make<Camera>("Camera", ui);
        // Back from the widgets' plane, so that the fire button shows at the lower right.
        uiCamera.transform.position = new Vector3(0f, 0f, -10f);
        FightUIManager hud = Scene.Make<FightUIManager>("FightUIManager", ui);
        hud.m_camera = camera;
        hud.m_uiCamera = uiCamera;
        hud.m_cameraSpeed = 0.1f;
        // Aim limits of 40 degrees left and right, and 20 up and down.
        hud.m_cameraLeftClampAngle = -40f;
        hud.m_cameraRightClampAngle = 40f;
        hud.m_cameraUpClampAngle = -20f;
        hud.m_cameraDownClampAngle = 20f;
        hud.m_crossMin = 40;
        hud.m_crossMax = 80;
        // Three prop positions 100 apart on y, plus three flash colours and six flash times.
        hud.m_propPos = new Vector3[] { new Vector3(0f, 0f, 0f), new Vector3(0f, 100f, 0f), new Vector3(0f, 200f, 0f) };
        hud.m_flashColor = new Color[] { Color.red, Color.red, Color.red };
        hud.m_flashTime = new float[] { 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f };
        // Fill creates every listed field. The objects used as parents right below
        // (m_resurrectionPanel, m_reward, m_account, m_pauseGamePanel, m_uiPanel) come from this
        // call, so it must run first.
        Scene.Fill(hud, @"m_bomb m_rocket m_healthPack m_moveButton m_pauseButton m_level m_switchGun
            m_changeMagazineButton m_hideButton -m_backToMenuPanel -m_buyWarFund -m_resurrectionPanel -m_account -m_rewardGunPanel
            -m_recommendLabel -m_reward -m_coinSprite -m_missionSuccessLabel -m_missionFailLabel m_timeLabel m_bulletNum
            -m_accountStars:3 -m_recommendWeapon:21 m_cross m_crossPic -m_crossShoot m_crossShootPic m_crossPointPic
            -m_sniperScope -m_bombWarning -m_rocketWarning -m_pauseGamePanel -m_setPanel m_volumeSlider m_sensitiveSlider
            -m_bullet:3 -m_firstGun:21 -m_secondGun:21 -m_star:3 m_directionOperator m_uiPanel
            -m_guidePanel -m_guideMoveButton -m_guideAttackButton -m_guideLeftArrow -m_guideRightArrow -m_guideHealthButton
            -m_guideRocketButton -m_guideBombButton -m_guideHideButton");
        // As the scene wires them: the arrow that HideArrow(right) hides moves right.
        hud.m_leftArrow = Scene.Make("MoveRightArrow", hud.transform);
        hud.m_rightArrow = Scene.Make("MoveLeftArrow", hud.transform);
        hud.m_attackButton = Scene.Make<UISprite>("m_attackButton", hud.transform).gameObject;
        hud.m_attackButton.transform.position = new Vector3(5f, -3f, 0f);
        hud.m_bloodBar = Scene.Make<UISprite>("m_bloodBar", hud.transform).gameObject;
        // Scene.Hidden's return value is stored directly as the HUD field.
        hud.m_flash = Scene.Hidden(Scene.Make<UISprite>("m_flash", hud.transform).gameObject);
        hud.m_reviveTimeLabel = Scene.Make<UILabel>("m_reviveTimeLabel", hud.m_resurrectionPanel.transform).gameObject;
        hud.m_reviveMoneyLabel = Scene.Make<UILabel>("m_reviveMoneyLabel", hud.m_resurrectionPanel.transform).gameObject;
        hud.m_rewardNum = Scene.Make<UILabel>("m_rewardNum", hud.m_reward.transform).gameObject;
        // Three labels each under the account panel and the pause panel, made by passing
        // Scene.Make<UILabel> as the factory.
        hud.m_accountStarLabels = Scene.Many("StarLabel", hud.m_account.transform, 3, Scene.Make<UILabel>);
        hud.m_starText = Scene.Many("StarText", hud.m_pauseGamePanel.transform, 3, Scene.Make<UILabel>);
        // A hidden "Info" object with a "name/Label" label and an "HP/blood" sprite under it.
        hud.m_info = Scene.Hidden(Scene.Make("Info", hud.transform)).transform;
        Scene.Make<UILabel>("Label", Scene.Make("name", hud.m_info).transform);
        Scene.Make<UISprite>("blood", Scene.Make("HP", hud.m_info).transform);
        // The HUD panel that the camera follow hides: the clock, the ammo and the buttons.
        foreach (GameObject widget in new[] { hud.m_timeLabel.gameObject, hud.m_bulletNum.gameObject, hud.m_leftArrow, hud.m_rightArrow, hud.m_bomb,
            hud.m_rocket, hud.m_healthPack, hud.m_moveButton, hud.m_pauseButton, hud.m_level, hud.m_switchGun, hud.m_attackButton, hud.m_hideButton,
            hud.m_changeMagazineButton }) widget.transform.parent = hud.m_uiPanel.transform;
        hud.m_warningCircle = Effect("WarningCircle");
        // One hidden DamagerNum object; its UIDamagerNum and the HUD both receive the same object
        // and the same label.
        UIDamagerNum damage = Scene.Hidden(Scene.Make("DamagerNum", hud.transform, typeof(UIDamagerNum))).GetComponent<UIDamagerNum>();
        damage.DamagerNumLabel = Scene.Make("Label", damage.transform, typeof(UILabel), typeof(Animation)).GetComponent<UILabel>();
        damage.DamagerNumObj = damage.gameObject;
        hud.DamagerNumObj = damage.gameObject;
        hud.DamagerNumLabel = damage.DamagerNumLabel;
        // Each Fill<T> names its object after the type. These cooldowns are 5, 5 and 10; Allies
        // sets the concentrate cooldown later.
        Fill<UIBomb>(ui, "m_bombSprite m_bombNumLabel").m_bombCDTime = 5f;
        Fill<UIRocket>(ui, "m_rocketSprite m_rocketNumLabel").m_rocketCDTime = 5f;
        Fill<UIHealthPack>(ui, "m_healthSprite m_healthNumLabel").m_healthPackCDTime = 10f;
        Fill<UIConcentrate>(ui, "m_concentrateSprite m_concentrateNumLabel");
        UICountDown reload = Fill<UICountDown>(ui, "m_countDownSprite m_text m_cross m_crossShot");
        // Both countdowns start with their sprite and text disabled.
        reload.m_countDownSprite.enabled = reload.m_text.enabled = false;
        UIChangeGunCountDown change = Fill<UIChangeGunCountDown>(ui, "m_countDownSprite m_text m_cross m_shootCross");
        change.m_countDownSprite.enabled = change.m_text.enabled = false;
        LianSha streak = Fill<LianSha>(ui, "-LianShaObj -BaoTouObj -LSSprites:5 -BTSprites:5");
        streak.Disappear_time = 2f;
        streak.Killintg_time = 5f;

        // A root for audio objects, each named after its type. MetalSound appears here and again
        // on the crate.
        Transform sound = Scene.Make("Sound", null).transform;
        Fill<PlayerShootAudio>(sound, "m_shootAudio:8");
        Fill<PlayerMoveAudio>(sound, "m_moveSource:2");
        Fill<WalkingFastAudio>(sound, "m_walkFastAudio");
        Fill<BombInHandAudio>(sound, "m_bombInHandAudio");
        Fill<ChangeMagazineAudioManager>(sound, "m_changeSound");
        Fill<DropBulletsShellAudio>(sound, "m_dropBulltsAudio");
        Fill<StrayBulletAudioManager>(sound, "m_strayBullet:2");
        Fill<MetalSound>(sound, "m_sound:2");

        SceneManager manager = Scene.Make<SceneManager>("SceneManager", null);
        manager.m_winMode = WinMode.ordinaryVictory;
        manager.m_player = PlayerPrefab(rocket, grenade);
        GameObject human = EnemyPrefab("Enemy", enemyGrenade, enemyRocket);
        // Eleven slots, all holding the same human prefab at first. Forces and Machines then
        // replace the boss, medic, robot and drone slots.
        manager.m_enemyType = new GameObject[11];
        for (int i = 0; i < manager.m_enemyType.Length; i++) manager.m_enemyType[i] = human;
        // Three empty slots, replaced by Allies.
        manager.m_mercenary = new GameObject[3];
        // Forces reads m_enemyType[0] and m_player, so both must be set before this call.
        Forces.Build(level, manager, scene);
        Story.Build(level, manager, scene);
    }

    /// <summary>
    /// The object is named after the type, for example "UIConcentrate", which is the name Allies
    /// looks up.
    /// </summary>
    static T Fill<T>(Transform parent, string fields) where T : Component
    {
        T component = Scene.Make<T>(typeof(T).Name, parent);
        Scene.Fill(component, fields);
        return component;
    }
}
