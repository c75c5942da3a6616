// Scene table: the throwing events Javelin (playList 4) and Hammer (playList 7) with their Resources
// prefabs. The GameController object is the landing area (its trigger is hit by the Spear-tagged
// javelin or hammer); the javelin thrower runs on the runway (TrackGround).
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneTable
{
    /// <summary>
    /// Each Scene lambda builds one event's objects and wires the references between controller,
    /// player, camera follow and how-to, so every script gets the same shared instances rather than
    /// looking them up.
    /// </summary>
    private static void RegisterThrows()
    {
        Scene("Javelin", () =>
        {
            var cam = MainCamera(typeof(MoveToPlayer));
            var follow = cam.GetComponent<MoveToPlayer>();
            follow.enabled = false; // turned on when the how-to-play ends
            // The landing area carries both the event controller and StageController on one object
            // tagged GameController, so a lookup by that tag reaches both.
            var gc = Tagged("GameController", Obj("GameController", typeof(BoxCollider2D), typeof(JavelinGameController), typeof(StageController)));
            var player = Tagged("Player", Obj("Player", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Animator), typeof(TrackGround), typeof(JavelinPlayer), typeof(PlayerRun)));
            player.transform.position = new Vector3(-3f, -1.5f, 0f);
            // Freezing rotation keeps the runner upright when the body collides.
            player.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            var spear = Tagged("Spear", Obj(player, "Spear", typeof(Rigidbody2D), typeof(JavelinSpear)));
            var guage = Obj("circleGuage", typeof(Image)).GetComponent<Image>();
            var c = gc.GetComponent<JavelinGameController>();
            var p = player.GetComponent<JavelinPlayer>();
            c.playerObj = player;
            // The chained assignment makes the controller and the player hold the same
            // JavelinSpear instance.
            c.Spear = p.spear = spear.GetComponent<JavelinSpear>();
            // Controller and player point to one Image, so both see the same gauge fill.
            c.circleGuage = p.circleGuage = guage;
            p.mainCamera = follow;
            spear.GetComponent<JavelinSpear>().Player = player;
            follow.player = player;
            follow.Spear = spear;
            var run = player.GetComponent<PlayerRun>();
            run.timingSlider = Obj(player, "timingSlider", typeof(Slider)).GetComponent<Slider>();
            // Sets the slider's range to end at 100.
            run.timingSlider.maxValue = 100f;
            RunButtons(run);
            c.ThrowButton = Placed<Button>(player, "ThrowButton", b => b.isJumpButton = true);
            // The out arguments fill the controller's description canvas and skip toggle, and
            // c.SkipDescription becomes a delegate bound to this controller; the returned child
            // hosts the how-to script added below.
            var how = ThrowDescription(out c.DescriptionCanvas, out c.DescriptionSkipToggle, c.SkipDescription);
            // The pause menu (its close tells the controller SendClosePauseCanvas; its help is the description).
            var pause = Obj("PauseCanvasController", typeof(PauseCanvasController)).GetComponent<PauseCanvasController>();
            // ThrowPause returns the canvas already inactive, and the pause controller and the
            // game controller share it.
            pause.PauseCanvas = c.PauseCanvas = ThrowPause();
            pause.HelpCanvas = c.DescriptionCanvas;
            var h = how.AddComponent<JavelinHowToPlay>();
            h.DescriptionSkipToggle = c.DescriptionSkipToggle;
            // The demo runner is tagged Player like the real one, so tag checks treat it as the
            // player.
            h.player = Tagged("Player", Obj(how, "HowToPlayer", typeof(Animator)));
            h.fieldStartLine = Obj(how, "HowToStartLine", typeof(JavelinHowToTrigger));
            // Back-reference so the start-line trigger can reach the how-to that owns it.
            h.fieldStartLine.GetComponent<JavelinHowToTrigger>().howToPlay = h;
        });
        // The javelin ground prefab reuses the long-jump LongJumpCanTrigger component.
        Prefab("Javelin/groundObj", () => Obj("groundObj", typeof(LongJumpCanTrigger)));
        Prefab("Javelin/groundCameraStopObj", () => Obj("groundCameraStopObj", typeof(JavelinCameraStopTrigger)));
        Prefab("Javelin/groundStartObj", () =>
        {
            var g = Obj("groundStartObj", typeof(JavelinFlyingTrigger));
            // The child StartPos marks a position inside the start trigger prefab.
            Obj(g, "StartPos");
            return g;
        });
        Prefab("Javelin/LuckyItem", () => Obj("LuckyItem", typeof(JavelinLuckyItem)));

        Scene("Hammer", () =>
        {
            var cam = MainCamera(typeof(MoveToPlayer));
            var follow = cam.GetComponent<MoveToPlayer>();
            follow.enabled = false;
            var gc = Tagged("GameController", Obj("GameController", typeof(BoxCollider2D), typeof(HammerGameController), typeof(StageController)));
            var c = gc.GetComponent<HammerGameController>();
            // The thrown hammer flying over the field.
            var thrown = Tagged("Spear", Obj("HammerObj", typeof(Rigidbody2D), typeof(HammerGroundMove)));
            c.groundHammer = thrown.GetComponent<HammerGroundMove>();
            // Both follow targets point at the flying hammer, so the camera tracks it whichever
            // field it reads.
            follow.player = follow.Spear = thrown;
            // The swing seen from above on the play canvas: the head is dragged round, no gravity.
            var play = Obj("PlayCanvas", typeof(Canvas));
            c.PlayCanvas = play.GetComponent<Canvas>();
            var head = Tagged("Player", Obj(play, "HammerHead", typeof(Rigidbody2D)));
            head.GetComponent<Rigidbody2D>().gravityScale = 0f;
            // HammerMove and the controller reference each other, and the mover also holds the
            // play canvas and the head it drags.
            var m = Obj(play, "HammerMove", typeof(CanvasGroup), typeof(HammerMove)).GetComponent<HammerMove>();
            m.PlayCanvas = c.PlayCanvas;
            m.hammerHead = head;
            m.gameController = c;
            c.hammer = m;
            Obj(play, "FlyingTrigger", typeof(HammerFlyingTrigger));
            Obj(play, "CanThrowTrigger", typeof(HammerCanThrowTrigger));
            var how = ThrowDescription(out c.DescriptionCanvas, out c.DescriptionSkipToggle, c.SkipDescription);
            // Unlike Javelin, no PauseCanvasController is built here; only the controller receives
            // the pause canvas.
            c.PauseCanvas = ThrowPause();
            var h = how.AddComponent<HammerHowToPlay>();
            h.DescriptionSkipToggle = c.DescriptionSkipToggle;
            h.trigger = Obj(how, "HowToTrigger", typeof(HammerHowToPlayTrigger)).GetComponent<HammerHowToPlayTrigger>();
            h.trigger.howToPlay = h;
            // The demo hammer head is tagged Player like the real head.
            h.hammerHeadObj = Tagged("Player", Obj(how, "HowToHammerHead", typeof(Rigidbody2D)));
            h.hammerMoveObj = Obj(how, "HowToHammer", typeof(Rigidbody2D), typeof(HammerGroundMove));
        });
        Prefab("Hammer/Bird", () => Obj("Bird", typeof(Animator), typeof(HammerLuckyItem)));
    }

    // The how-to-play canvas: its skip toggle (on -> the controller's SkipDescription) and the
    // object "GameObject" that carries the event's how-to-play script.
    private static GameObject ThrowDescription(out Canvas canvas, out Toggle skip, System.Action onSkip)
    {
        var g = Obj("DescriptionCanvas", typeof(Canvas));
        canvas = g.GetComponent<Canvas>();
        skip = Obj(g, "DescriptionSkipToggle", typeof(Toggle)).GetComponent<Toggle>();
        // The listener ignores the toggle's new value, so onSkip runs on every change, whether the
        // toggle turns on or off.
        skip.onValueChanged.AddListener(on => onSkip());
        // The child named "GameObject" is returned so the caller can add the event's how-to script
        // to it.
        return Obj(g, "GameObject");
    }

    // The pause canvas, shut until the pause button opens it.
    private static Canvas ThrowPause()
    {
        var g = Obj("PauseCanvas", typeof(Canvas));
        // The canvas is deactivated before its Canvas component is returned, so the scene starts
        // with the pause menu hidden.
        g.SetActive(false);
        return g.GetComponent<Canvas>();
    }
}
