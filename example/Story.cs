// The tutorial level (25), the cut-scene that opens level 2, and the helper scripts the fight scenes hold.
using UnityEngine;

public static class Story
{
    const int CutSceneLevel = 2, GuideLevel = 25;

    public static void Build(int level, SceneManager manager, Transform scene)
    {
        FightUIManager hud = Scene.Root("FightUI Root").transform.Find("FightUIManager").GetComponent<FightUIManager>();
        Helpers(manager, hud);
        if (level == GuideLevel) Guide(manager, scene, hud);
        if (level == CutSceneLevel) CutScene();
    }

    // Background sounds (one plays), effects that hide themselves, and an effect on the pause panel that
    // plays in real time while the game stands still.
    static void Helpers(SceneManager manager, FightUIManager hud)
    {
        BackGroundAudio sounds = Scene.Make<BackGroundAudio>("BackGroundAudio", null);
        sounds.m_bgAudio = Scene.Many("Sound", sounds.transform, 3, Scene.Make<AudioSource>);
        foreach (AudioSource sound in sounds.m_bgAudio) sound.loop = true;
        manager.m_player.GetComponent<PlayerHealth>().m_addBloodParticle.AddComponent<AutoHide>().m_time = 1f;
        foreach (GameObject shell in hud.m_bullet) shell.AddComponent<AutoHide>().m_time = 0.5f;
        Scene.Make("Effect", hud.m_pauseGamePanel.transform, typeof(ParticleSystem), typeof(ParticleIgnoreTimeScale));
    }

    // The tutorial: one mission, a rifleman to shoot, then a grenade thrower in line with the left cover
    // that comes after the first kill and only dies once a rocket is fired. The player carries one medkit
    // and one rocket, which flies from the shoulder and blasts around it; the rocket and medkit counters
    // sit on their buttons, which the guide shows.
    static void Guide(SceneManager manager, Transform scene, FightUIManager hud)
    {
        manager.m_isGuide = true;
        manager.m_winMode = WinMode.cameraFollow;
        for (int i = 2; scene.Find("Mission" + i) != null; i++) scene.Find("Mission" + i).gameObject.SetActive(false);
        MissionInfo mission = scene.Find("Mission1").GetComponent<MissionInfo>();
        mission.m_missionMode = MissionMode.classic;
        mission.m_enemyNum = 2;
        EnemyStartPosition thrower = mission.transform.Find("Enemy2").GetComponent<EnemyStartPosition>();
        thrower.m_afterNumCreateThisEnemy = 1;
        thrower.transform.position += new Vector3(-4f, 0f, 0f);
        Transform ui = hud.transform.parent;
        ui.Find("UIRocket").parent = hud.m_rocket.transform;
        ui.Find("UIHealthPack").parent = hud.m_healthPack.transform;
    }

    static T Step<T>(string name, Transform parent, float x, float z, ActionType action, float wait, float move) where T : ActionPathPointInfo
    {
        T point = Fight.Point(name, parent, x, 0f, z, typeof(T)).GetComponent<T>();
        point.m_actionType = action;
        point.m_animSpeed = 1f;
        point.m_waitTime = wait;
        point.m_moveTime = move;
        point.m_isSmoothRotate = true;
        return point;
    }

    // The opening, off to the right of the fight: a soldier runs in and reports, a jeep follows on a curve
    // with its engine sound, a flare flashes twice and a sign appears, while a camera flies its path.
    static void CutScene()
    {
        Transform action = Scene.Make("Action", null).transform;
        GameObject actor = Scene.Prefab("Actor", typeof(Animator));
        Fight.Bone("Body", actor.transform, 1f, new Vector3(0.6f, 1.4f, 0.4f), "Untagged");
        ActionManager director = Scene.Make<ActionManager>("ActionManager", action);
        director.m_human = new GameObject[12];
        for (int i = 0; i < director.m_human.Length; i++) director.m_human[i] = actor;

        ActionStartPointInfo soldier = Step<ActionStartPointInfo>("Soldier", action, 12f, -45f, ActionType.run, 0f, 0f);
        soldier.m_objectType = ObjectType.Man;
        soldier.m_humanType = HumanType.maleMercenary_1;
        soldier.m_isEndAvaliable = true;
        Step<ActionPathPointInfo>("p1", soldier.transform, 12f, -45f, ActionType.run, 0.5f, 1.5f);
        Step<ActionPathPointInfo>("p2", soldier.transform, 12f, -36f, ActionType.run, 0f, 1f);
        Step<ActionPathPointInfo>("p3", soldier.transform, 9f, -33f, ActionType.report, 0f, 0f);
        director.m_firstObject = soldier.transform;

        ActionStartPointInfo jeep = Step<ActionStartPointInfo>("Jeep", action, 30f, -60f, ActionType.stop, 0f, 0f);
        jeep.m_objectType = ObjectType.sound;
        jeep.m_isOpenSpline = true;
        jeep.m_isEndAvaliable = true;
        jeep.m_iObject = Scene.Hidden(Scene.Make("JeepBody", action, typeof(AudioSource)));
        jeep.m_iObject.GetComponent<AudioSource>().loop = true;
        Transform curve = Scene.Make("SplinePoint", jeep.transform).transform;
        Step<ActionPathPointInfo>("p1", curve, 30f, -60f, ActionType.stop, 0f, 1.5f);
        Step<ActionPathPointInfo>("p2", curve, 24f, -46f, ActionType.stop, 0f, 1.5f);
        Step<ActionPathPointInfo>("p3", curve, 16f, -40f, ActionType.stop, 0f, 0f);
        soldier.m_nextObjectInfo = jeep.transform;
        soldier.m_nextObjectCreateTime = 1f;

        ActionShow show = Scene.Make<ActionShow>("ActionShow", action);
        GameObject flare = Scene.Make("Flare", action, typeof(ActionTimeToShow), typeof(AutoHide));
        flare.GetComponent<ActionTimeToShow>().m_time = new float[] { 1f, 3f };
        flare.GetComponent<AutoHide>().m_time = 0.5f;
        GameObject sign = Scene.Make<ActionTimeToShow>("Sign", action).gameObject;
        sign.GetComponent<ActionTimeToShow>().m_time = new float[] { 2f };
        show.m_wantShow = new GameObject[] { flare, sign };

        GameObject camera = Scene.Make("ActionCamera", action, typeof(Camera), typeof(SplineController), typeof(CameraPathMove));
        camera.GetComponent<CameraPathMove>().m_isOpenSpline = true;
        CameraPoint[] points = new CameraPoint[3];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = Fight.Point("CameraPoint" + (i + 1), action, 25f - 5f * i, 8f - 2f * i, -55f + 8f * i, typeof(CameraPoint)).GetComponent<CameraPoint>();
            points[i].transform.LookAt(new Vector3(12f, 0f, -38f));
            points[i].m_waitTime = 0.5f;
            points[i].m_speedMove = 0.25f;
            points[i].m_pathAction = new CameraAction[0];
        }
        camera.GetComponent<SplineController>().mTransforms = System.Array.ConvertAll(points, p => p.transform);
    }
}
