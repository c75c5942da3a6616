// Scene table: the curling event (playList 5, scene Curling). World units: the stone is thrown from the
// left, the sheet runs along x to the house (target) at x 35, which the camera's ViewTarget (start x 5
// + 30) looks at; the floor triggers (raised by `hit` when the stone passes them) slow it down at x 15
// and 30 (where the camera stops, stone 5 units left of its centre) and end the throw at 42. The
// how-to-play demo is in canvas pixels: its field slides left until the stop trigger reaches the demo
// stone, which then runs on to the hit trigger by the house.
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneTable
{
    private static void RegisterCurling()
    {
        Scene("Curling", () =>
        {
            var cam = MainCamera(typeof(CurlingCamera));
            cam.transform.position = new Vector3(5f, 0f, -10f);
            var gc = Tagged("GameController", Obj("GameController", typeof(StageController)));
            var stone = Tagged("Player", Obj("Curling", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Image), typeof(Light), typeof(CurlingController)));
            stone.GetComponent<Rigidbody2D>().gravityScale = 0f;
            stone.GetComponent<CircleCollider2D>().radius = 0.75f;
            stone.GetComponent<Light>().enabled = false; // lit only for a special stone
            var c = stone.GetComponent<CurlingController>();
            c.StageController = gc.GetComponent<StageController>();
            c.moveCamera = cam;
            var follow = cam.GetComponent<CurlingCamera>();
            follow.controller = c;
            follow.curling = stone;
            follow.addX = 5f;
            c.targetObj = At(Obj("CurlingTarget"), 35f, 0f);
            c.viewCamera = Obj("ViewCamera", typeof(Camera), typeof(CurlingViewCamera));
            c.viewCamera.GetComponent<CurlingViewCamera>().target = c.targetObj;
            // The stones already on the sheet, placed by the controller for each end (house centre at local 3.5, 0).
            c.enemyCurlingList = At(Obj("CurlingList"), 31.5f, 0f);
            for (int i = 1; i <= 7; i++) Obj(c.enemyCurlingList, i <= 3 ? "CurlingOwn" + i : "CurlingEnemy" + (i - 3), typeof(SpriteRenderer));
            var floors = new CurlingFloor[4];
            float[] floorX = { 0f, 15f, 30f, 42f };
            for (int i = 0; i < 4; i++)
            {
                floors[i] = At(Obj("CurlingFloor" + (i + 2), typeof(BoxCollider2D), typeof(CurlingFloor)), floorX[i], 0f).GetComponent<CurlingFloor>();
                floors[i].floorType = i + 2;
            }
            c.floor2 = floors[0]; c.floor3 = floors[1]; c.floor4 = floors[2]; c.floor5 = floors[3];
            // The play canvas: the start line, the throw area (a finger entering it starts the flick) and
            // the sweeping area over the sheet.
            var play = Obj("PlayCanvas", typeof(Canvas));
            c.startLine = Obj(play, "StartLine");
            c.throwLine = Obj(play, "ThrowLine", typeof(CurlingStartThrow));
            c.startThrow = c.throwLine.GetComponent<CurlingStartThrow>();
            c.startThrow.curling = c;
            var sweep = Obj(play, "SweepArea", typeof(CurlingSweeping)).GetComponent<CurlingSweeping>();
            sweep.curlingObj = stone;
            sweep.brushObj = Obj(play, "Brush");
            // The how-to-play canvas, opened by the controller's Start; its skip toggle calls SkipDescription.
            c.DescriptionCanvas = Hidden(null, "DescriptionCanvas");
            c.DescriptionSkipToggle = Obj(c.DescriptionCanvas.gameObject, "DescriptionSkipToggle", typeof(Toggle)).GetComponent<Toggle>();
            c.DescriptionSkipToggle.onValueChanged.AddListener(on => c.SkipDescription());
            var how = Obj(c.DescriptionCanvas.gameObject, "GameObject", typeof(CurlingHowToPlay));
            var h = how.GetComponent<CurlingHowToPlay>();
            h.DescriptionSkipToggle = c.DescriptionSkipToggle;
            h.curling = At(Tagged("Player", Obj(how, "HowToCurling")), 75f, 540f);
            h.curlingTap = At(Obj(how, "curlingTap"), 75f, 540f);
            h.curlingStartPos = At(Obj(how, "curlingStartPos"), 300f, 540f);
            h.fieldPosC1 = At(Obj(how, "fieldPosC1"), 150f, 540f); h.fieldPos1 = At(Obj(how, "fieldPos1"), 150f, 440f);
            h.fieldPosC2 = At(Obj(how, "fieldPosC2"), 300f, 600f); h.fieldPos2 = At(Obj(how, "fieldPos2"), 300f, 500f);
            h.fieldPosC3 = At(Obj(how, "fieldPosC3"), 450f, 480f); h.fieldPos3 = At(Obj(how, "fieldPos3"), 450f, 380f);
            h.fieldPosC4 = At(Obj(how, "fieldPosC4"), 600f, 540f); h.fieldPos4 = At(Obj(how, "fieldPos4"), 600f, 440f);
            h.curlingField1 = At(Obj(how, "curlingField1"), 960f, 540f);
            h.curlingField2 = At(Obj(how, "curlingField2"), 2960f, 540f);
            h.curlingField3 = At(Obj(how, "curlingField3"), 4960f, 540f);
            h.curlingField4 = At(Obj(how, "curlingField4"), 5960f, 540f);
            h.curlingStopTrigger = At(Obj(h.curlingField4, "curlingStopTrigger"), 4960f, 540f);
            foreach (var n in new[] { "curling1", "curling2", "curling3", "curlingEnemy1", "curlingEnemy2", "curlingEnemy3" })
                typeof(CurlingHowToPlay).GetField(n).SetValue(h, Obj(h.curlingField4, n));
            h.curlingHitTrigger = At(Obj(how, "HowToHitTrigger", typeof(BoxCollider2D), typeof(CurlingHowToPlayTrigger)), 1250f, 540f);
            h.curlingHitTrigger.GetComponent<CurlingHowToPlayTrigger>().hotToPlay = h;
            h.curlingMoveTarget = At(Obj(how, "curlingMoveTarget"), 1330f, 540f);
            h.curlingEnemyMoveTarget = At(Obj(how, "curlingEnemyMoveTarget"), 1500f, 560f);
        });
    }

    private static GameObject At(GameObject g, float x, float y) { g.transform.position = new Vector3(x, y, 0f); return g; }
}
