// Scene table: LongJump and TrippleJump (playList 2 and 6) and the ground prefabs they lay out.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneTable
{
    private static void RegisterJumps()
    {
        Scene("LongJump", () =>
        {
            var c = JumpScene(typeof(LongJumpGameController), typeof(LongJumpPlayer), typeof(LongJumpHowToPlay), out var how).GetComponent<LongJumpGameController>();
            c.playerObj = GameObject.Find("Player");
            c.playerObj.GetComponent<TrackGround>().friction = 0.37f; // at the default 0.4 a good run (Good timing taps: 3.7 m) misses the easiest mark, 4 m
            c.DescriptionCanvas = how.transform.parent.GetComponent<Canvas>();
            c.DescriptionSkipToggle = how.GetComponent<LongJumpHowToPlay>().DescriptionSkipToggle = SkipToggle(how, c.SkipDescription);
            c.PauseCanvas = PauseMenu(c.DescriptionCanvas);
            c.JumpButton = Placed<Button>(c.playerObj, "JumpButton", b => b.isJumpButton = true);
        });
        Scene("TrippleJump", () =>
        {
            var c = JumpScene(typeof(TrippleJumpGameController), typeof(TrippleJumpPlayer), typeof(TrippleJumpHowToPlay), out var g).GetComponent<TrippleJumpGameController>();
            var how = g.GetComponent<TrippleJumpHowToPlay>();
            c.playerObj = GameObject.Find("Player");
            c.DescriptionCanvas = how.transform.parent.GetComponent<Canvas>();
            c.DescriptionSkipToggle = how.DescriptionSkipToggle = SkipToggle(g, c.SkipDescription);
            PauseMenu(null);
            c.JumpButton = Placed<Button>(c.playerObj, "JumpButton", b => b.isJumpButton = true);
            // The demo's athlete meets the demo's jump line and lands on its ground (contacts raised by hit).
            how.player = Tagged("Player", Obj(g, "DemoPlayer", typeof(Rigidbody2D), typeof(Animator)));
            Obj(g, "DemoJumpLine", typeof(TrippleJumpHowToPlayTrigger)).GetComponent<TrippleJumpHowToPlayTrigger>().howToPlay = how;
        });
        Prefab("LongJump/ground_canJump", () => Obj("ground_canJump", typeof(LongJumpCanTrigger)));
        Prefab("LongJump/ground_jump", () => FoulLine(typeof(LongJumpFlyingTrigger)));
        Prefab("LongJump/Mogura", () => Obj("Mogura", typeof(LongJumpLuckyItem)));
        Prefab("TrippleJump/ground_canJump", () => Obj("ground_canJump", typeof(TrippleJumpCanTrigger)));
        Prefab("TrippleJump/ground_jump", () => FoulLine(typeof(TrippleJumpFlyingTrigger)));
    }

    // The camera following the athlete (enabled when the demo is skipped), the athlete, and the
    // GameController with its landing trigger and the description canvas holding the demo.
    private static GameObject JumpScene(Type controller, Type player, Type howToPlay, out GameObject how)
    {
        var p = Tagged("Player", Obj("Player", typeof(Rigidbody2D), typeof(Animator), typeof(TrackGround), typeof(PlayerRun), player));
        var run = p.GetComponent<PlayerRun>();
        run.timingSlider = Obj(p, "timingSlider", typeof(Slider)).GetComponent<Slider>();
        run.timingSlider.maxValue = 100f;
        RunButtons(run);
        var cam = MainCamera(typeof(MoveToPlayer)).GetComponent<MoveToPlayer>();
        cam.player = p;
        cam.enabled = false;
        var gc = Tagged("GameController", Obj("GameController", typeof(BoxCollider2D), typeof(StageController), controller));
        how = Obj(Obj("DescriptionCanvas", typeof(Canvas)), "GameObject", howToPlay);
        return gc;
    }

    private static Toggle SkipToggle(GameObject parent, Action skip)
    {
        var t = Obj(parent, "DescriptionSkipToggle", typeof(Toggle)).GetComponent<Toggle>();
        t.onValueChanged.AddListener(on => skip());
        return t;
    }

    // The pause menu (shut); its help button opens the description canvas.
    private static Canvas PauseMenu(Canvas help)
    {
        var pause = Obj("PauseCanvasController", typeof(PauseCanvasController)).GetComponent<PauseCanvasController>();
        pause.PauseCanvas = Obj("PauseCanvas", typeof(Canvas)).GetComponent<Canvas>();
        pause.PauseCanvas.gameObject.SetActive(false);
        pause.HelpCanvas = help;
        return pause.PauseCanvas;
    }

    // The take-off board: the foul trigger, with the point distances are measured from.
    private static GameObject FoulLine(Type trigger)
    {
        var g = Obj("ground_jump", trigger);
        Obj(g, "StartPos");
        return g;
    }
}
