// Scene table: the trampoline event (playList 12, scene Trampoline, portrait). Two trampoline/player
// pairs: the demo pair at x 50 (its TrampolineGameController with isMainGame false, the how-to's player)
// and the game pair at x 0; DummyCamera on the camera follows the pair the controller picks. The players
// rest unsimulated until the demo or StartGame lets them go; a landing is the trampoline's trigger,
// raised by `hit`. The demo pair is built first, so its Start marks the description as showing before
// the main controller sets its canvases (the camera then starts on the demo). A player turns at
// rotationPower (100 degrees a second) times the flick's power. The code keeps the players' gravity
// scale at -2.5, which under the world gravity lifts them, so here they rise between landings.
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneTable
{
    private static void RegisterTrampoline()
    {
        Scene("Trampoline", () =>
        {
            MainCamera(typeof(DummyCamera));
            var demo = TrampolinePair("TrampolineDesc", "PlayerDesc", 50f, false);
            var main = TrampolinePair("Trampoline", "player", 0f, true);
            var p = main.player;
            p.gameObject.AddComponent<Light>().enabled = false; // lit only in the bonus (special) mode
            Obj(p.gameObject, "BonusCanvas", typeof(Canvas)).SetActive(false);
            p.flick = Obj("Flick", typeof(TrampolineFlick)).GetComponent<TrampolineFlick>();
            p.flick.playerObj = p.gameObject;
            Obj("ActionButtons", typeof(MarathonActionClik)).GetComponent<MarathonActionClik>().player = p;
            main.TrampolineObj = main.gameObject;
            main.PlayerObj = p.gameObject;
            main.TrampolineDescObj = demo.gameObject;
            main.PlayerDescObj = demo.player.gameObject;
            main.PauseCanvas = Obj("PauseCanvas", typeof(Canvas)).GetComponent<Canvas>();
            main.PauseCanvas.gameObject.SetActive(false);
            // The description canvas: the skip toggle and the how-to ("GameObject", found by tag and by name).
            var desc = Obj("DescriptionCanvas", typeof(Canvas));
            main.DescriptionCanvas = desc.GetComponent<Canvas>();
            main.DescriptionSkipToggle = demo.DescriptionSkipToggle = Obj(desc, "DescriptionSkipToggle", typeof(Toggle)).GetComponent<Toggle>();
            main.DescriptionSkipToggle.onValueChanged.AddListener(on => main.SkipDescription());
            var how = Tagged("HowToPlay", Obj(desc, "GameObject", typeof(TrampolineHowToPlay))).GetComponent<TrampolineHowToPlay>();
            how.DescriptionSkipToggle = main.DescriptionSkipToggle;
            how.gameController = demo;
            how.player = demo.player;
            main.howToPlay = demo.howToPlay = how;
            demo.gameObject.AddComponent<TrampolineHowToPlayTrigger>().howToPlay = how;
        });
    }

    // A trampoline (its controller, and for the game its StageController and TrampolineController) and
    // its player with the four limb bodies; the demo player's own flick stays off.
    private static TrampolineGameController TrampolinePair(string name, string playerName, float x, bool isMain)
    {
        var t = Obj(name, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(TrampolineGameController));
        t.transform.position = new Vector3(x, -4f, 0f);
        var c = t.GetComponent<TrampolineGameController>();
        c.isMainGame = isMain;
        if (isMain) { Tagged("GameController", t); t.AddComponent<StageController>(); t.AddComponent<TrampolineController>(); }
        var p = Tagged("Player", Obj(playerName, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(TrampolinePlayer)));
        p.transform.position = new Vector3(x, 2.19f, 0f);
        p.GetComponent<Rigidbody2D>().simulated = false;
        foreach (var limb in new[] { "top", "right", "left", "bottom" })
            Obj(p, limb, typeof(Rigidbody2D)).GetComponent<Rigidbody2D>().simulated = false;
        var tp = c.player = p.GetComponent<TrampolinePlayer>();
        tp.gameController = c;
        tp.rotationPower = 100f;
        if (!isMain)
        {
            tp.flick = p.AddComponent<TrampolineFlick>();
            tp.flick.playerObj = p;
            tp.flick.enabled = false;
        }
        return c;
    }
}
