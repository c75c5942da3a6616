// Scene table: the 100 m run (Ground, playList 1) and the hurdles (Hurdle, playList 8), and the track
// prefabs their controllers lay out.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneTable
{
    /// <summary>
    /// Both races are built by RaceScene and differ only in the types passed in and in what is
    /// wired afterwards.
    /// </summary>
    private static void RegisterRunning()
    {
        Scene("Ground", () =>
        {
            // RaceScene returns the GameController object and hands back the demo object through
            // how.
            var c = RaceScene(typeof(RunningGameController), typeof(RunningPlayer), typeof(RunningEnemyPlayer), typeof(RunningHowToPlay), out var how).GetComponent<RunningGameController>();
            var demo = how.GetComponent<RunningHowToPlay>();
            // GameObject.Find returns only active objects by name. The runners are active, while
            // the demo objects sit under the inactive description canvas under other names.
            c.playerObj = GameObject.Find("Player");
            // GetComponent succeeds because RaceScene handed this enemy type to Runner.
            c.enemy = GameObject.Find("EnemyPlayer").GetComponent<RunningEnemyPlayer>();
            // The demo's parent is the DescriptionCanvas object, so this reaches its Canvas.
            c.DescriptionCanvas = how.transform.parent.GetComponent<Canvas>();
            // One toggle serves both the controller and the demo. Any change of its value, on or
            // off, calls c.SkipDescription.
            c.DescriptionSkipToggle = demo.DescriptionSkipToggle = RaceSkipToggle(how.transform.parent.gameObject, c.SkipDescription);
            c.PauseCanvas = RacePauseMenu();
            // The demo gets its own slider under the demo object, with the same 0 to 100 range as
            // the player's.
            demo.timingSlider = Obj(how, "timingSlider", typeof(Slider)).GetComponent<Slider>();
            demo.timingSlider.maxValue = 100f;
        });
        Scene("Hurdle", () =>
        {
            var c = RaceScene(typeof(HurdleGameController), typeof(HurdlePlayer), typeof(HurdleEnemyPlayer), typeof(HurdleHowToPlay), out var how).GetComponent<HurdleGameController>();
            var demo = how.GetComponent<HurdleHowToPlay>();
            c.playerObj = GameObject.Find("Player");
            c.enemy = GameObject.Find("EnemyPlayer").GetComponent<HurdleEnemyPlayer>();
            c.DescriptionCanvas = how.transform.parent.GetComponent<Canvas>();
            c.DescriptionSkipToggle = demo.DescriptionSkipToggle = RaceSkipToggle(how.transform.parent.gameObject, c.SkipDescription);
            c.PauseCanvas = RacePauseMenu();
            Placed<Button>(c.playerObj, "JumpButton", b => b.isJumpButton = true); // the jump button (no script holds it)
            // The demo's runner meets the demo's hurdle (contact raised by hit).
            demo.player = Tagged("Player", Obj(how, "DemoPlayer", typeof(Rigidbody2D), typeof(Animator)));
            Obj(how, "DemoHurdle", typeof(HurdleHowToPlayTrigger)).GetComponent<HurdleHowToPlayTrigger>().howToPlay = demo;
        });
        Prefab("Running/groundGoalObj", () =>
        {
            // A single collider with its trigger flagged as the goal.
            var g = Obj("groundGoalObj", typeof(BoxCollider2D), typeof(RunningGoalTrigger));
            g.GetComponent<RunningGoalTrigger>().isGoalTrigger = true;
            return g;
        });
        Prefab("Running/LuckyItem", () => Obj("LuckyItem", typeof(RunningLuckyItem)));
        // A hurdle in each lane, and the line where the CPU runner takes off for his.
        Prefab("Hurdle/groundHurdleObj", () =>
        {
            var g = Obj("groundHurdleObj");
            // Each child holds one HurdleHitTrigger with exactly one of the three flags set, so a
            // trigger's role is read from its flag.
            Obj(g, "PlayerHurdle", typeof(HurdleHitTrigger)).GetComponent<HurdleHitTrigger>().isPlayerHurdle = true;
            Obj(g, "EnemyHurdle", typeof(HurdleHitTrigger)).GetComponent<HurdleHitTrigger>().isEnemyHurdle = true;
            Obj(g, "EnemyJumpLine", typeof(HurdleHitTrigger)).GetComponent<HurdleHitTrigger>().isEnemyJumpTrigger = true;
            return g;
        });
    }

    // The two runners on the track, the camera following the player (enabled when the demo is
    // skipped), and the GameController with the description canvas (shut) holding the demo.
    private static GameObject RaceScene(Type controller, Type player, Type enemy, Type howToPlay, out GameObject how)
    {
        // The slider must exist before RunButtons, which adds SetButtonPosition to
        // run.timingSlider; a null slider would throw there.
        var p = Runner("Player", typeof(PlayerRun), player);
        var run = p.GetComponent<PlayerRun>();
        run.timingSlider = Obj(p, "timingSlider", typeof(Slider)).GetComponent<Slider>();
        run.timingSlider.maxValue = 100f;
        RunButtons(run);
        // The CPU runner gets only its own script, without PlayerRun or buttons.
        Runner("EnemyPlayer", enemy);
        var cam = MainCamera(typeof(MoveToPlayer)).GetComponent<MoveToPlayer>();
        cam.player = p;
        // The follow target is set now, while the follow itself stays disabled.
        cam.enabled = false;
        var gc = Tagged("GameController", Obj("GameController", typeof(StageController), controller));
        var desc = Obj("DescriptionCanvas", typeof(Canvas));
        // Deactivating the canvas leaves the demo child created under it inactive in the hierarchy
        // too.
        desc.SetActive(false);
        how = Obj(desc, "GameObject", howToPlay);
        return gc;
    }

    // PlayerRun's run-mode buttons, each placed by SetButtonPosition from the layout saved at the title.
    private static void RunButtons(PlayerRun run)
    {
        var p = run.gameObject;
        // Each control gets exactly one SetButtonPosition flag: run, timing tap, right tap and
        // left tap. The slider gets isTimingSlider.
        run.runButton = Placed<Button>(p, "runButton", b => b.isRunButton = true);
        run.timingTapButton = Placed<Button>(p, "timingTapButton", b => b.isTimingButton = true);
        run.rightTapImage = Placed<Image>(p, "rightTapImage", b => b.isRightButton = true);
        run.leftTapImage = Placed<Image>(p, "leftTapImage", b => b.isLeftButton = true);
        run.timingSlider.gameObject.AddComponent<SetButtonPosition>().isTimingSlider = true;
    }

    /// <summary>
    /// Creates a child holding T and SetButtonPosition, lets kind set the flag, and returns T. For
    /// example, Placed&lt;Button&gt;(p, "runButton", ...) returns the Button of the new runButton
    /// child.
    /// </summary>
    private static T Placed<T>(GameObject parent, string name, Action<SetButtonPosition> kind) where T : Component
    {
        var g = Obj(parent, name, typeof(T), typeof(SetButtonPosition));
        kind(g.GetComponent<SetButtonPosition>());
        return g.GetComponent<T>();
    }

    private static GameObject Runner(string name, params Type[] scripts)
    {
        // The name doubles as the tag, so Player and EnemyPlayer are tagged by their own names.
        // Both start at x -6, y 0.
        var g = Tagged(name, Obj(name, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Animator), typeof(TrackGround)));
        // Extra scripts are added after the physics components, in the order given.
        foreach (var t in scripts) g.AddComponent(t);
        g.transform.position = new Vector3(-6f, 0f, 0f);
        return g;
    }

    private static Toggle RaceSkipToggle(GameObject parent, Action skip)
    {
        var t = Obj(parent, "DescriptionSkipToggle", typeof(Toggle)).GetComponent<Toggle>();
        // The listener ignores the toggle's new value, so switching it on or off both call skip.
        t.onValueChanged.AddListener(on => skip());
        return t;
    }

    // The pause button's controller and its canvas (shut).
    private static Canvas RacePauseMenu()
    {
        var pause = Obj("PauseCanvasController", typeof(PauseCanvasController)).GetComponent<PauseCanvasController>();
        // The canvas is deactivated right after creation, and the returned Canvas is the same one
        // the controller holds.
        pause.PauseCanvas = Obj("PauseCanvas", typeof(Canvas)).GetComponent<Canvas>();
        pause.PauseCanvas.gameObject.SetActive(false);
        return pause.PauseCanvas;
    }
}
