/*
 * Drives the game through the Host harness and checks scene objects and singletons after each
 * step. Each test opens a session with Host.Run or Host.Start, then sends further click and wait
 * commands with Host.Then; the text these calls return is captured output that some tests split
 * into lines. The fight tests enter through Level, which builds a profile and the menu clicks that
 * start a level. The helper tests use Attach to build bare objects with one component, run frames,
 * then compare positions with Near or read animator states with State.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The tutorial, the cut-scene, the old selector and endless chain, and the helper scripts (J38, J39, J41, J42).
public class StoryTests
{
    /// <summary>
    /// Read on each use, so it gives whatever instance the current scene holds, including after a
    /// level load.
    /// </summary>
    static FightUIManager Hud => FightUIManager.instance;

    // Starts fight level n (1 or 2, open on a new profile) with a medkit, then runs the commands.
    static string Level(int n, params string[] commands)
    {
        // The level button index is zero-based, so Level(2) sends "click UIManager.ChooseLevelBtn
        // 1".
        string[] start = { "click UIManager.GuideInterfacePlayBtn", "click UIManager.ChooseLevelBtn " + (n - 1), "click UIManager.StartGameBtn", "click UIManager.ChangeInterfaceLoadingFun" };
        string save = Host.Profile(5000, 100);
        // The medkit count is set on the player state and saved after the profile is built, before
        // the run starts.
        PlayerState.playerState.MedicineNum = 1;
        PlayerState.playerState.CurDataSave();
        // The start-up clicks run first and the caller's commands follow them in one command list.
        return Host.Run(save, start.Concat(commands).ToArray());
    }

    // A new object, live in the running menu scene, with the given components.
    static GameObject Attach(string name, Vector3 position, params Type[] components)
    {
        // With no component types the object is a bare transform, used as a spline point, camera
        // target or corner marker.
        GameObject go = new GameObject(name);
        go.transform.position = position;
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.05f)
    {
        // The distance must be strictly below the tolerance, which defaults to 0.05 units.
        Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + ", got " + actual);
    }

    static int State(GameObject actor)
    {
        // The parameter hash comes from the AnimatorHashID on the object tagged GameController, so
        // this works only in a scene that has one.
        return actor.GetComponent<Animator>().GetInteger(GameObject.FindWithTag("GameController").GetComponent<AnimatorHashID>().m_state);
    }

    [Fact]
    public void J38_TutorialFromAFreshProfile()
    {
        Host.Run(Host.NewSave(), "click UIManager.GuideInterfacePlayBtn", "wait 2");
        // While a guide button is up, time is frozen at scale 0.
        Assert.True(SceneManager.Instance.m_isGuide && Hud.m_guideMoveButton.activeSelf && Time.timeScale == 0f);
        Host.Then("click FightUIManager.GuideMove", "wait 3");
        Assert.True(Hud.m_moveButton.activeSelf && Hud.m_guideAttackButton.activeSelf);
        Host.Then("click FightUIManager.ClickGuideAttack", "click FightUIManager.Attack", "wait 3");
        Assert.True(Hud.m_attackButton.activeSelf && Hud.m_guideHideButton.activeSelf);
        Host.Then("click FightUIManager.ClickGuideHideButton", "click FightUIManager.StopAttack", "wait 8");
        Assert.True(Hud.m_guideLeftArrow.activeSelf);
        Host.Then("click FightUIManager.ClickGuideLeftArrow", "wait 1", "click FightUIManager.Attack", "wait 2");
        EnemyHealth thrower = GameObject.FindWithTag("enemy").GetComponent<EnemyHealth>();
        // The guided attack drains the thrower to zero blood, yet it is held alive until the
        // rocket step.
        Assert.True(thrower.GetCurrentBloodNum() <= 0f && !thrower.m_isDead && Hud.m_guideHealthButton.activeSelf);
        // A huge hit followed by a 10-point hit checks that the guide keeps the player from dying:
        // health stays put and no resurrection panel opens.
        PlayerHealth.instance.TakeDamage(1e6f);
        float hurt = PlayerHealth.instance.m_currentHealth;
        PlayerHealth.instance.TakeDamage(10f);
        Assert.False(PlayerHealth.instance.m_currentHealth != hurt || PlayerHealth.instance.m_isDead || Hud.m_resurrectionPanel.activeSelf);
        Host.Then("click FightUIManager.StopAttack", "click FightUIManager.ClickGuideHealthPack", "wait 3");
        // The health pack lifts health above the value recorded after the huge hit.
        Assert.True(PlayerHealth.instance.m_currentHealth > hurt && Hud.m_guideRocketButton.activeSelf);
        Host.Then("click FightUIManager.ClickGuideRocket", "wait 0.5", "click FightUIManager.LaunchRocket", "wait 1.5");
        // The rocket kill sets a camera follow target and slows time to 0.2.
        Assert.True(thrower.m_isDead && SceneManager.Instance.GetCameraFollow() && Time.timeScale == 0.2f);
        Host.Then("wait 5");
        Assert.True(Hud.m_rewardGunPanel.activeSelf && !Hud.m_account.activeSelf);
        string menu = Host.Then("click FightUIManager.ClickAccountContinue", "wait 0.1", "show");
        // After continuing, the menu shows level 0 with the first fresh-guide step, and the
        // tutorial is recorded as a 3-star clear of level 0.
        Assert.Contains("level 0" + Environment.NewLine, menu);
        Assert.Contains("UI Root/FreshGuide/Step0/Label: Buy a mercenary", menu);
        Assert.Equal(3, GunDataManager.gunDataManager.levelData[0].StarNum);
    }

    [Fact]
    public void J39_CutSceneOpensLevel2()
    {
        Level(2, "wait 1.2");
        GameObject actor = GameObject.Find("Actor(Clone)");
        // At 1.2 s the actor is still running along its path, the flare is present and the sign
        // has not appeared.
        Assert.InRange(actor.transform.position.z, -44f, -37f);
        Assert.Equal((int)ActionType.run, State(actor));
        Assert.NotNull(GameObject.Find("Action/Flare"));
        Assert.Null(GameObject.Find("Action/Sign"));
        // The jeep turns over its 1.5 s segment; a camera on straight points turns over its 4 s move.
        GameObject.Find("Action/Jeep/SplinePoint/p2").transform.eulerAngles = new Vector3(0f, 90f, 0f);
        Transform[] stops = { Attach("c1", new Vector3(0f, 50f, 0f), typeof(CameraPoint)).transform, Attach("c2", new Vector3(0f, 50f, 4f), typeof(CameraPoint)).transform };
        // Only the first stop gets a move speed and smooth rotation; the second is turned 90
        // degrees.
        stops[0].GetComponent<CameraPoint>().m_speedMove = 1f;
        stops[0].GetComponent<CameraPoint>().m_isSmoothRotate = true;
        stops[1].eulerAngles = new Vector3(0f, 90f, 0f);
        GameObject straight = Attach("Straight", Vector3.zero, typeof(SplineController));
        straight.AddComponent<CameraPathMove>().m_point = stops;
        // A camera looping a closed square keeps its turns in step with its place: 3.625 at the end, 0.5 into phase 2.
        Transform[] corners = Square();
        foreach (Transform c in corners) c.gameObject.AddComponent<CameraPoint>().m_speedMove = 0.725f;
        GameObject loop = Attach("Loop", Vector3.zero, typeof(SplineController));
        loop.GetComponent<SplineController>().mTransforms = corners;
        loop.GetComponent<SplineController>().AutoClose = true;
        loop.AddComponent<CameraPathMove>().m_isOpenSpline = true;
        Host.Then("wait 0.5");
        // The straight camera starts at 1.2 s, so this is 0.5 s into its move: a steady 90-degree
        // turn over 4 s gives 11.25 degrees, inside the 5 to 17 window.
        Assert.InRange(GameObject.Find("Action/JeepBody").transform.eulerAngles.y, 35f, 50f);
        Assert.InRange(straight.transform.eulerAngles.y, 5f, 17f);
        // The cut-scene camera's open path gives each of its 2 segments a half: it waits at point 2 from 2.5 s to 3 s.
        Host.Then("wait 1");
        // The clock is now 1.2 + 0.5 + 1 = 2.7 s, inside the 2.5 to 3 s hold at point 2, hence the
        // looser 0.2 tolerance.
        Near(GameObject.Find("Action/CameraPoint2").transform.position, GameObject.Find("Action/ActionCamera").transform.position, 0.2f);
        Host.Then("wait 3.5");
        // At 6.2 s the actor has stopped at its mark in the report state, and the jeep has parked
        // with its sound playing.
        Near(new Vector3(9f, 0f, -33f), actor.transform.position);
        Assert.Equal((int)ActionType.report, State(actor));
        GameObject jeep = GameObject.Find("Action/JeepBody");
        Near(new Vector3(16f, 0f, -40f), jeep.transform.position);
        Assert.True(jeep.GetComponent<AudioSource>().isPlaying);
        Assert.NotNull(GameObject.Find("Action/Sign"));
        Assert.Null(GameObject.Find("Action/Flare"));
        Near(GameObject.Find("Action/CameraPoint3").transform.position, GameObject.Find("Action/ActionCamera").transform.position);
        // The loop has run 5 s: 5 × 0.725 = 3.625 laps, whose fraction 0.625 × 4 corners = 2.5
        // puts it half way through phase 2, so the yaw is 180 + 45 = 225, the middle of the
        // window.
        Assert.InRange(loop.transform.eulerAngles.y, 218f, 232f);
    }

    [Fact]
    public void J41_SelectorAndEndlessChainLoadTheirLevels()
    {
        Host.Start("select", Host.Profile(0, 0), "click UISelect.SecondScene", "click UISelect.CloseConfirmPanel");
        GameObject panel = GameObject.Find("UISelect").GetComponent<UISelect>().m_confirmPanel;
        // Closing the confirm panel after the second scene hides it; choosing the third scene
        // opens it again.
        Assert.False(panel.activeSelf);
        Host.Then("click UISelect.ThirdScene");
        Assert.True(panel.activeSelf);
        // Each "show" prints the loaded level; the final LoadNextScene runs without a show, so its
        // message ends the output.
        string output = Host.Then("click UISelect.StartScene", "wait 1", "show", "click GameManager.StartEndLessScene", "wait 1", "show",
            "click GameManager.LoadNextScene", "wait 1", "show", "click GameManager.LoadNextScene", "wait 1", "show",
            "click GameManager.LoadNextScene", "wait 1", "show", "click GameManager.LoadNextScene");
        string[] lines = output.Split(Environment.NewLine);
        // The selector starts level 3, the endless chain starts at level 2, and each LoadNextScene
        // moves one level on.
        Assert.Equal(new[] { "level 3", "level 2", "level 3", "level 4", "level 5" }, lines.Where(l => l.StartsWith("level ")));
        // Every one of the five shown levels starts with a full 30/30 magazine.
        Assert.Equal(5, lines.Count(l => l.EndsWith("m_bulletNum: 30/30")));
        // The message is read from index Length - 2, the line before the last split element.
        Assert.Equal("无尽关卡胜利", lines[lines.Length - 2]);
    }

    [Fact]
    public void J42_SmoothFollow()
    {
        Host.Run(Host.NewSave());
        Transform target = Attach("Target", new Vector3(0f, 1f, 0f)).transform;
        target.eulerAngles = new Vector3(0f, 90f, 0f);
        SmoothFollow follow = Attach("Camera", Vector3.zero, typeof(SmoothFollow)).GetComponent<SmoothFollow>();
        follow.m_target = target;
        Host.Then("wait 4");
        // The target faces +x at yaw 90, so the settled camera sits 10 units behind it on x and 5
        // above its height of 1.
        Near(new Vector3(-10f, 6f, 0f), follow.transform.position);
    }

    [Fact]
    public void J42_CameraFollow()
    {
        Host.Run(Host.NewSave());
        Transform target = Attach("Target", Vector3.zero).transform;
        CameraFollow follow = Attach("Camera", new Vector3(0f, 5f, -10f), typeof(CameraFollow)).GetComponent<CameraFollow>();
        follow.target = target;
        // A frame runs with the target at the origin before it moves, and the camera keeps the
        // offset (0, 5, -10) it had then.
        Host.Then("wait 0.1");
        target.position = new Vector3(10f, 0f, 0f);
        Host.Then("wait 3");
        Near(new Vector3(10f, 5f, -10f), follow.transform.position);
    }

    // Four points in a square, turned 0, 90, 180 and 270 degrees.
    static Transform[] Square()
    {
        return Enumerable.Range(0, 4).Select(i =>
        {
            // Corners go (0,0,0), (10,0,0), (10,0,10), (0,0,10), named p1 to p4.
            Transform p = Attach("p" + (i + 1), new Vector3(i == 1 || i == 2 ? 10f : 0f, 0f, i >= 2 ? 10f : 0f)).transform;
            p.eulerAngles = new Vector3(0f, 90f * i, 0f);
            return p;
        }).ToArray();
    }

    [Fact]
    public void J42_Move()
    {
        Host.Run(Host.NewSave());
        GameObject fish = Attach("Fish", Vector3.zero, typeof(SplineController));
        Transform[] points = Square();
        fish.GetComponent<SplineController>().mTransforms = points;
        fish.GetComponent<SplineController>().AutoClose = true;
        Move move = fish.AddComponent<Move>();
        move.m_spline = fish.GetComponent<SplineController>();
        move.m_speed = 0.5f;
        Host.Then("wait 1");
        // At speed 0.5 one second gives half a lap, which on four corners is points[2], turned 180
        // degrees.
        Near(points[2].position, fish.transform.position, 0.1f);
        Assert.InRange(fish.transform.eulerAngles.y, 170f, 190f);
        // At 0.7 a phase ends between frames; laps on, the turn still matches the place (7.85: 0.4 into phase 3).
        move.m_speed = 0.7f;
        Host.Then("wait 10.5");
        // Progress is 0.5 + 0.7 × 10.5 = 7.85 laps; the fraction 0.85 × 4 = 3.4 gives phase 3 plus
        // 0.4, so yaw 270 + 0.4 × 90 = 306, the middle of 296 to 316.
        Assert.InRange(fish.transform.eulerAngles.y, 296f, 316f);
    }

    [Fact]
    public void J42_SplineMove()
    {
        Host.Run(Host.NewSave());
        // The object starts far off the path, so being at p1 after 0.1 s shows it is placed at the
        // spline start.
        GameObject fish = Attach("Fish", new Vector3(50f, 50f, 50f), typeof(SplineController));
        Transform[] points = Square();
        fish.GetComponent<SplineController>().mTransforms = points;
        fish.AddComponent<SplineMove>().m_spline = fish.GetComponent<SplineController>();
        Host.Then("wait 0.1");
        Near(points[0].position, fish.transform.position);
    }

    [Fact]
    public void J42_YunsuSpline()
    {
        Host.Run(Host.NewSave());
        SplineController spline = Attach("Path", Vector3.zero, typeof(SplineController)).GetComponent<SplineController>();
        // Three points along x make a straight 20-unit path sampled at 20 points before Init
        // builds the lookup.
        spline.mTransforms = new[] { 0f, 10f, 20f }.Select(x => Attach("p", new Vector3(x, 0f, 0f)).transform).ToArray();
        yunsuSpline even = spline.gameObject.AddComponent<yunsuSpline>();
        even.spline = spline;
        even.splinePointCount = 20;
        even.Init();
        Near(new Vector3(5f, 0f, 0f), even.GetPositionWithDistance(5f));
        // Speed 5 for 2.5 s is a distance of 12.5, read the same way as GetPositionWithDistance.
        Near(new Vector3(12.5f, 0f, 0f), even.GetPositionWithSpeedAndTime(5f, 2.5f));
        Near(new Vector3(19.5f, 0f, 0f), even.GetPositionWithDistance(19.5f));
        // The total length sForSpline equals the path's 20 units to two decimals.
        Assert.Equal(20f, even.sForSpline, 2);
        // Switching to the SPEED kind needs Init again before positions are read.
        even.keepKind = yunsuSpline.KeepKind.SPEED;
        even.Init();
        Near(new Vector3(5.5f, 0f, 0f), even.GetPositionWithDistance(5.5f));
    }

    [Fact]
    public void J42_AutoDestroy()
    {
        Host.Run(Host.NewSave());
        GameObject effect = Attach("Effect", Vector3.zero, typeof(AutoDestroy));
        effect.GetComponent<AutoDestroy>().m_time = 0.5f;
        Host.Then("wait 0.4");
        Assert.True(effect != null);
        Host.Then("wait 0.2");
        // Unity's overloaded equality makes a destroyed object compare equal to null, so the
        // object is gone between 0.4 and 0.6 s.
        Assert.True(effect == null);
    }

    [Fact]
    public void J42_AutoHideOnTheHealEffect()
    {
        Level(1, "wait 2", "click FightUIManager.AddBlood");
        GameObject heal = PlayerHealth.instance.m_addBloodParticle;
        // AddBlood shows the heal effect, which hides itself within 1.1 s.
        Assert.True(heal.activeSelf);
        Host.Then("wait 1.1");
        Assert.False(heal.activeSelf);
    }

    [Fact]
    public void J42_BackGroundAudio()
    {
        Level(1, "wait 0.5");
        // Exactly one of the background audio sources plays at the start of a level.
        Assert.Single(GameObject.Find("BackGroundAudio").GetComponent<BackGroundAudio>().m_bgAudio, a => a.isPlaying);
    }

    [Fact]
    public void J42_ParticleIgnoreTimeScale()
    {
        Level(2, "wait 1", "click FightUIManager.PauseGame", "wait 0.5");
        ParticleSystem effect = Hud.m_pauseGamePanel.GetComponentInChildren<ParticleSystem>();
        float before = effect.time;
        Host.Then("wait 1");
        Assert.Equal(0f, Time.timeScale);
        // With time scale at 0 while paused, the pause panel's particle still advances by the full
        // 1 s of real time.
        Assert.Equal(1f, effect.time - before, 2);
    }

    [Fact]
    public void J42_UIViewport()
    {
        Host.Run(Host.NewSave());
        Camera source = Attach("Source", Vector3.zero, typeof(Camera)).GetComponent<Camera>();
        UIViewport viewport = Attach("Viewport", Vector3.zero, typeof(Camera), typeof(UIViewport)).GetComponent<UIViewport>();
        viewport.sourceCamera = source;
        viewport.topLeft = Attach("TopLeft", new Vector3(-1f, 1f, 10f)).transform;
        viewport.bottomRight = Attach("BottomRight", new Vector3(1f, -1f, 10f)).transform;
        Host.Then("wait 0.1");
        Rect rect = viewport.camera.rect;
        // The corners sit symmetrically 10 units in front of the source camera, so the viewport
        // rect is centred on the screen.
        Assert.True(rect.width > 0.05f && rect.height > 0.05f);
        Assert.Equal(0.5f, rect.x + rect.width / 2f, 3);
        Assert.Equal(0.5f, rect.y + rect.height / 2f, 3);
        // The orthographic size is set equal to the rect's height.
        Assert.Equal(rect.height, viewport.camera.orthographicSize);
    }

    [Fact]
    public void J42_MathUtils()
    {
        Vector3 aim;
        Assert.True(MathUtils.CalculateIntersection(Vector3.zero, new Vector3(10f, 0f, 0f), new Vector3(0f, 0f, 5f), 13f, out aim));
        // The aim point lies on the line x = 10 at z = 25/6, checked to 0.001.
        Near(new Vector3(10f, 0f, 25f / 6f), aim, 0.001f);
        // At t = 0 Slerp toward the negated identity returns the start rotation, w = 1.
        Quaternion start = MathUtils.Slerp(Quaternion.identity, new Quaternion(0f, 0f, 0f, -1f), 0f);
        Assert.Equal(1f, start.w, 4);
        // Twenty samples check that the hemisphere points never go below y = 0.
        Assert.All(Enumerable.Range(0, 20), i => Assert.True(MathUtils.InsideUnitHemisphere().y >= 0f));
    }

    [Fact]
    public void J42_Asd()
    {
        Host.Run(Host.NewSave());
        Attach("Seen", new Vector3(0f, 0f, 10f), typeof(Renderer), typeof(asd));
        Transform camera = Attach("Camera", Vector3.zero, typeof(Camera)).transform;
        camera.eulerAngles = new Vector3(0f, 180f, 0f);
        string output = Host.Then("wait 0.1");
        camera.eulerAngles = Vector3.zero;
        output += Host.Then("wait 0.1");
        camera.eulerAngles = new Vector3(0f, 180f, 0f);
        output += Host.Then("wait 0.1");
        // Only changes are logged: nothing while the camera first faces away, then "visible" on
        // turning toward the object and "invisible" on turning away.
        Assert.Equal(new[] { "visible", "invisible" }, output.Split(Environment.NewLine).Where(l => l.EndsWith("visible")));
    }

    // test starts its coroutine te by name, which only waits: the run shows no error.
    [Fact]
    public void J42_Test()
    {
        Host.Run(Host.NewSave());
        Attach("Test", Vector3.zero, typeof(test));
        Host.Then("wait 3");
    }

    [Fact]
    public void J42_FemaleTest()
    {
        Host.Run(Host.NewSave());
        GameObject female = Attach("Female", Vector3.zero, typeof(Animator));
        Transform spine = Fight.Bone("Spine", female.transform, 1f, Vector3.one * 0.4f, "Untagged");
        // The spine starts dynamic so the first frames show that femaleTest makes it kinematic and
        // a trigger.
        spine.rigidbody.isKinematic = false;
        femaleTest ragdoll = female.AddComponent<femaleTest>();
        ragdoll.m_body = spine.rigidbody;
        ragdoll.m_v = new Vector3(0f, 1000f, 0f);
        Host.Then("wait 0.1");
        Assert.True(spine.rigidbody.isKinematic && spine.collider.isTrigger);
        ragdoll.m_isAddForce = true;
        Host.Then("wait 0.2");
        // With m_isAddForce set, the animator is off, the spine is dynamic and solid, and the
        // upward m_v has lifted it above 1.5.
        Assert.False(female.GetComponent<Animator>().enabled || spine.rigidbody.isKinematic || spine.collider.isTrigger);
        Assert.True(spine.position.y > 1.5f);
    }
}
