// Scene table: the pole vault (playList 9) and the Resources prefabs its field and poles come from.
// The how-to demo (its own athlete "playerDesc" and controller, tagged HowToPlayGameController) sits on
// the description canvas; each athlete rests on the runway (TrackGround) until he jumps.
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneTable
{
    private static void RegisterPoleVault()
    {
        Scene("PoleVault", () =>
        {
            var follow = MainCamera(typeof(MoveToPlayer)).GetComponent<MoveToPlayer>();
            follow.enabled = false; // turned on when the description ends
            var player = VaultAthlete(null, "player", new Vector3(-6.81f, -1.5f, 0f));
            follow.player = player.gameObject;
            RunButtons(player.GetComponent<PlayerRun>());
            Placed<Button>(player.gameObject, "JumpButton", b => b.isJumpButton = true); // the jump button (no script holds it)
            // The description canvas: the demo athlete, its controller and the demo's trigger zones.
            var desc = Obj("DescriptionCanvas", typeof(Canvas));
            var demo = VaultAthlete(desc, "playerDesc", new Vector3(193f, -1.5f, 0f));
            demo.tag = "Player";
            demo.DescriptionCanvas = desc;
            var hc = Tagged("HowToPlayGameController", Obj(desc, "HowToGameController", typeof(PoleVaultGameController))).GetComponent<PoleVaultGameController>();
            hc.playerObj = demo.gameObject;
            demo.gameController = hc;
            var how = Tagged("HowToPlay", Obj(desc, "HowToGameObject", typeof(PoleVaultHowToPlay))).GetComponent<PoleVaultHowToPlay>();
            how.moveToPlayer = follow;
            how.gameController = hc;
            how.playerObj = demo.gameObject;
            how.player = demo;
            how.mainPlayerObj = player.gameObject;
            how.DescriptionCanvas = desc.GetComponent<Canvas>();
            how.DescriptionSkipToggle = Obj(desc, "DescriptionSkipToggle", typeof(Toggle)).GetComponent<Toggle>();
            how.DescriptionSkipToggle.onValueChanged.AddListener(on => how.GoMainGame());
            hc.DescriptionSkipToggle = how.DescriptionSkipToggle;
            Obj(desc, "HowToPoleDown", typeof(PoalDownTrigger));
            Obj(desc, "HowToJumpReady", typeof(PoleVaultHowToPlayTrigger));
            Obj(desc, "HowToJump", typeof(PoleVaultHowToPlayTrigger));
            Obj(desc, "HowToJumpUp", typeof(PoleVaultHowToPlayTrigger)).GetComponent<PoleVaultHowToPlayTrigger>().isJumpUpTrigger = true;
            // The main game's controller and result, with its canvases shut until they are opened.
            var c = Tagged("GameController", Obj("GameController", typeof(PoleVaultGameController), typeof(StageController))).GetComponent<PoleVaultGameController>();
            c.isMainGame = true;
            c.moveToPlayer = follow;
            c.playerObj = player.gameObject;
            player.gameController = how.mainGameController = c;
            c.DescriptionCanvas = desc.GetComponent<Canvas>();
            c.DescriptionObject = desc;
            c.DescriptionSkipToggle = how.DescriptionSkipToggle;
            c.SetHeightCanvas = VaultHidden("SetHeightCanvas");
            c.buttonCanvas = VaultHidden("ButtonCanvas");
            c.PauseCanvas = VaultHidden("PauseCanvas");
            var pause = Obj("PauseCanvasController", typeof(PauseCanvasController)).GetComponent<PauseCanvasController>();
            pause.PauseCanvas = c.PauseCanvas;
            pause.HelpCanvas = c.DescriptionCanvas;
        });
        Prefab("PoleVault/poleOneImage1", () => VaultPole("poleOneImage1", 0));
        Prefab("PoleVault/poleOneImage2", () => VaultPole("poleOneImage2", 1));
        Prefab("PoleVault/poleOneImage3", () => VaultPole("poleOneImage3", 2));
        Prefab("PoleVault/JumpPoal", () =>
        {
            var g = Obj("JumpPoal");
            var bar = Obj(g, "TopPillar", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(PoleHitTrigger));
            bar.GetComponent<Rigidbody2D>().gravityScale = 0f; // resting on the uprights until knocked
            bar.GetComponent<BoxCollider2D>().isTrigger = true;
            Obj(g, "ClearObj", typeof(BoxCollider2D), typeof(CrearTrigger)).GetComponent<BoxCollider2D>().isTrigger = true;
            return g;
        });
        Prefab("PoleVault/PoleMat", () => Obj("PoleMat", typeof(PoleLandingTrigger)));
        Prefab("PoleVault/PoleDownObject", () => Obj("PoleDownObject", typeof(PoalDownTrigger)));
    }

    // An athlete with the pole hinged to his hands, his run and the two bodies he has (running, flying).
    private static PoalVaultPlayerController VaultAthlete(GameObject parent, string name, Vector3 at)
    {
        var g = Obj(parent, name, typeof(Rigidbody2D), typeof(HingeJoint2D), typeof(Animator), typeof(SpriteRenderer),
            typeof(CircleCollider2D), typeof(BoxCollider2D), typeof(TrackGround), typeof(PlayerRun), typeof(PoalVaultPlayerController));
        g.transform.position = at;
        g.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        g.GetComponent<BoxCollider2D>().enabled = false;
        var run = g.GetComponent<PlayerRun>();
        run.timingSlider = Obj(g, "timingSlider", typeof(Slider)).GetComponent<Slider>();
        run.timingSlider.maxValue = 100f;
        var p = g.GetComponent<PoalVaultPlayerController>();
        p.poleList = new PoalController[2];
        return p;
    }

    // A segment of the pole; the second and third hang on the one before by a hinge.
    private static GameObject VaultPole(string name, int position)
    {
        var g = Obj(name, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(PoalController));
        if (position > 0) g.AddComponent<HingeJoint2D>();
        g.GetComponent<PoalController>().poalPosition = position;
        return g;
    }

    private static Canvas VaultHidden(string name)
    {
        var g = Obj(name, typeof(Canvas));
        g.SetActive(false);
        return g.GetComponent<Canvas>();
    }
}
