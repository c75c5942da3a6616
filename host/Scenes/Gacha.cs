// Scene table: Gacha (the handle machine), Soccer (the penalty gacha), the Status/StatusCanvas prefab
// of the menu's level-up, and the prize images of the GachaItemManager kept from Title.
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneTable
{
    // Prize images: 9 gold and 7 rainbow (one per prize the draw knows), and the silver collection.
    internal static void GachaItems(GameObject g)
    {
        // Expects g to already carry a GachaItemManager, otherwise GetComponent returns null and
        // the first assignment throws. Each list is a fresh array of named placeholder sprites, so
        // normalImageList holds normal0 through normal19.
        var m = g.GetComponent<GachaItemManager>();
        m.normalImageList = Sprites("normal", 20);
        m.goldImageList = Sprites("gold", 9);
        m.rainbowImageList = Sprites("rainbow", 7);
    }

    /// <summary>
    /// Builds n new sprites named after name plus their index, so Sprites("gold", 9) yields gold0
    /// through gold8; an n of 0 gives an empty array.
    /// </summary>
    private static Sprite[] Sprites(string name, int n)
    {
        var s = new Sprite[n];
        for (int i = 0; i < n; i++) s[i] = new Sprite { name = name + i };
        return s;
    }

    /// <summary>
    /// Adds a Canvas child under parent, deactivates it, then returns its Canvas. GetComponent
    /// still finds components on an inactive object, so callers keep a reference they can show
    /// later with SetActive(true).
    /// </summary>
    private static Canvas Hidden(GameObject parent, string name)
    {
        var g = Obj(parent, name, typeof(Canvas));
        g.SetActive(false);
        return g.GetComponent<Canvas>();
    }

    private static void RegisterGacha()
    {
        Scene("Gacha", () =>
        {
            MainCamera();
            // The controller's trigger meets the prize ball (tag Spear) at the bottom of the machine.
            var g = Tagged("GameController", Obj("GameController", typeof(BoxCollider2D), typeof(GachaGameController)));
            var c = g.GetComponent<GachaGameController>();
            c.NoExpCanvas = Hidden(g, "NoExpCanvas");
            c.AdResultCanvas = Hidden(g, "AdResultCanvas");
            // The prize ball is a root object, not a child of the controller. Zero gravity keeps
            // its Rigidbody2D from falling on its own, so only code moves it.
            var ball = Tagged("Spear", Obj("GachaResult", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(GachaResult)));
            ball.GetComponent<Rigidbody2D>().gravityScale = 0;
            var r = c.gachaResult = ball.GetComponent<GachaResult>();
            // This result is the one marked main. It points back to the same controller c that the
            // handle on the next line is given.
            r.isMainResult = true;
            r.gameController = c;
            Obj("GachaHandle", typeof(GachaHandle)).GetComponent<GachaHandle>().gameController = c;
        });
        Scene("Soccer", () =>
        {
            MainCamera();
            var g = Tagged("GameController", Obj("GameController", typeof(SoccerGameController)));
            var c = g.GetComponent<SoccerGameController>();
            c.NoExpCanvas = Hidden(g, "NoExpCanvas");
            c.AdResultCanvas = Hidden(g, "AdResultCanvas");
            // A bare object with no components, kept inactive until the controller shows it.
            c.gachaResult = Obj("GachaResult");
            c.gachaResult.SetActive(false);
            // The ball is tagged Player and the keeper EnemyPlayer. Both get zero gravity so that
            // their bodies move only when code moves them.
            c.soccerBall = Tagged("Player", Obj("SoccerBall", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SoccerBall)));
            c.soccerBall.GetComponent<Rigidbody2D>().gravityScale = 0;
            var ball = c.soccerBall.GetComponent<SoccerBall>();
            ball.gameController = c;
            var k = Tagged("EnemyPlayer", Obj("Keeper", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SoccerKeeper)));
            k.GetComponent<Rigidbody2D>().gravityScale = 0;
            c.keeper = k.GetComponent<SoccerKeeper>();
            c.keeper.gameController = c;
            // Both keeper variants are empty objects and start inactive.
            c.rightKeeper = Obj("RightKeeper");
            c.leftKeeper = Obj("LeftKeeper");
            c.rightKeeper.SetActive(false);
            c.leftKeeper.SetActive(false);
            // The goal band: top, centre and bottom triggers (goalType 1-3, as SetGoalType names them).
            c.goalTriggerList = new SoccerGoalTrigger[3];
            string[] goals = { "GoalTop", "GoalCenter", "GoalBottom" };
            for (int i = 0; i < 3; i++)
            {
                // i runs 0 to 2, so GoalTop gets goalType 1, GoalCenter 2 and GoalBottom 3. Each
                // trigger also points back to c.
                var t = c.goalTriggerList[i] = Obj(goals[i], typeof(BoxCollider2D), typeof(SoccerGoalTrigger)).GetComponent<SoccerGoalTrigger>();
                t.goalType = i + 1;
                t.gameController = c;
            }
            // The same three components are also kept in separate fields, so goalTriggerList[0]
            // and goalTop are one object.
            c.goalTop = c.goalTriggerList[0]; c.goalCenter = c.goalTriggerList[1]; c.goalBottom = c.goalTriggerList[2];
            // The post collider is given the controller, keeper and ball, so the keeper and the
            // ball must already exist above this line.
            var post = c.postHit = Obj("GoalPost", typeof(BoxCollider2D), typeof(SoccerPostHit)).GetComponent<SoccerPostHit>();
            post.gameController = c; post.keeper = c.keeper; post.ball = ball;
            // The kick area; the half line is at the screen's middle (world y 0).
            var kick = c.ballKick = Obj("SoccerBallKick", typeof(SoccerBallKick)).GetComponent<SoccerBallKick>();
            kick.ball = ball;
            // halfTrigger is an empty object with no components of its own.
            kick.halfTrigger = Obj("HalfTrigger");
        });
        Prefab("Status/StatusCanvas", () =>
        {
            // The canvas is the prefab root and the level-up controller is a child of it;
            // StatusUpCanvas points back at the root's Canvas.
            var root = Obj("StatusCanvas", typeof(Canvas));
            var s = Obj(root, "LevelUpGameObject", typeof(StatusUpController)).GetComponent<StatusUpController>();
            s.StatusUpCanvas = root.GetComponent<Canvas>();
            s.FixedCanvas = Hidden(root, "FixedCanvas");
            s.ErrorCanvas = Hidden(root, "ErrorCanvas");
            s.StatusHelpCanvas = Hidden(root, "StatusHelpCanvas");
            // The twelve names become twelve children, Help100m, HelpLongJump and so on, in this
            // order. They sit under the hidden help canvas, so they start inactive in the
            // hierarchy.
            string[] events = { "100m", "LongJump", "Archery", "Javelin", "Curling", "TrippleJump", "Hammer", "Hurdle", "PoleVault", "Canoe", "Shooting", "Trampoline" };
            s.helpContentList = System.Array.ConvertAll(events, e => Obj(s.StatusHelpCanvas.gameObject, "Help" + e));
            return root;
        });
    }
}
