// Scene table: the aiming events, Archery2 (archery) and Shooting (pistol shooting), and the prefabs
// their objects stand on.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneTable
{
    /// <summary>
    /// Builds two aiming scenes and the two target prefabs whose paths LaunchPad loads.
    /// </summary>
    private static void RegisterTargets()
    {
        Scene("Archery2", () =>
        {
            MainCamera();
            // The GameController object carries both the scene controller and StageController.
            var gc = Tagged("GameController", Obj("GameController", typeof(ArcheryGameController2), typeof(StageController)));
            var c = gc.GetComponent<ArcheryGameController2>();
            // AimOff deactivates and returns the same object, so the Canvas is read from a hidden
            // object in one chain.
            c.ThrowArrowCanvas = AimOff(Obj("ThrowArrowCanvas", typeof(Canvas), typeof(ArcheryThrow))).GetComponent<Canvas>();
            c.RockOnCanvas = Obj("RockOnCanvas", typeof(Canvas)).GetComponent<Canvas>();
            // The aim image is a child of the visible RockOnCanvas, and zero gravity keeps its
            // body from falling.
            var aim = Obj(c.RockOnCanvas.gameObject, "RockOnMainImage", typeof(ArcheryRockOnMove), typeof(Rigidbody2D));
            aim.GetComponent<Rigidbody2D>().gravityScale = 0f;
            // The trigger is a child of the aim and is tagged Player. The aim's mover and the
            // controller both hold this trigger.
            var aimTrigger = Tagged("Player", Obj(aim, "RockOnTrigger", typeof(ArcheryRockOnHitTrigger), typeof(BoxCollider2D)));
            aim.GetComponent<ArcheryRockOnMove>().rockOnTrigger = aimTrigger;
            aim.GetComponent<ArcheryRockOnMove>().rockOnMoveObj = aim;
            c.rockOnHitTrigger = aimTrigger.GetComponent<ArcheryRockOnHitTrigger>();
            c.targetNormal = Obj("TargetNormal", typeof(ArcheryEnemyMove), typeof(Rigidbody2D));
            c.targetNormal.GetComponent<Rigidbody2D>().gravityScale = 0f;
            // The cloud is item type 1. The random-up items use 7, 8 and 9 and the apple item uses
            // 10.
            c.OjamaCloud = AimOff(Obj("OjamaCloud", typeof(Image), typeof(ArcheryItemHitTrigger)));
            c.OjamaCloud.GetComponent<ArcheryItemHitTrigger>().itemType = 1;
            c.randoUpCanvas = AimOff(Obj("RandomUpCanvas", typeof(Canvas)));
            // Array order is Hurdle, Mushroom, ArrowDown, so randomUpList[0] has itemType 7.
            c.randomUpList = new[] { ArcheryItem(c.randoUpCanvas, "Hurdle", 7), ArcheryItem(c.randoUpCanvas, "Mushroom", 8), ArcheryItem(c.randoUpCanvas, "ArrowDown", 9) };
            c.applePeopleCanvas = AimOff(Obj("ApplePeopleCanvas", typeof(Canvas)));
            c.applePeople = ArcheryItem(c.applePeopleCanvas, "ApplePeople", 10);
            c.DescriptionCanvas = Obj("DescriptionCanvas", typeof(Canvas)).GetComponent<Canvas>();
            // The description canvas stays active. The same toggle is handed to the demo object
            // created under it.
            c.DescriptionSkipToggle = AimSkipToggle(c.DescriptionCanvas.gameObject, c.SkipDescription);
            Obj(c.DescriptionCanvas.gameObject, "GameObject", typeof(ArcheryHowToPlay)).GetComponent<ArcheryHowToPlay>().DescriptionSkipToggle = c.DescriptionSkipToggle;
            c.PauseCanvas = AimPauseCanvas();
        });
        Scene("Shooting", () =>
        {
            MainCamera();
            var gc = Tagged("GameController", Obj("GameController", typeof(ShootingGameController), typeof(StageController)));
            var c = gc.GetComponent<ShootingGameController>();
            // One object carries the image, collider, aim script and hit trigger, and the
            // controller keeps its Image and trigger.
            var aim = Tagged("Player", Obj("RockOnImage", typeof(Image), typeof(BoxCollider2D), typeof(ShootingRockOnObj), typeof(ShootingHitTrigger)));
            c.RockOnImage = aim.GetComponent<Image>();
            c.trigger = aim.GetComponent<ShootingHitTrigger>();
            // The target canvas is scaled as a camera canvas of 1080 reference pixels over 10 world units.
            c.targetCanvas = Obj("TargetCanvas", typeof(Canvas)).GetComponent<Canvas>();
            c.targetCanvas.transform.localScale = Vector3.one / 107.99136f;
            // Each pad's GenericPool is filled from the prefab at the given path, so the left pad
            // uses ShootingTargetLeft.
            c.launchPadLeft = LaunchPad(c.targetCanvas.gameObject, "LaunchPadLeft", "Shooting/ShootingTargetLeft");
            c.launchPadRight = LaunchPad(c.targetCanvas.gameObject, "LaunchPadRight", "Shooting/ShootingTargetRight");
            c.leftTarget = c.launchPadLeft.GetComponent<GenericPool>();
            c.rightTarget = c.launchPadRight.GetComponent<GenericPool>();
            c.ScoreMiniCanvas = Obj("ScoreMiniCanvas", typeof(Canvas)).GetComponent<Canvas>();
            Obj(c.ScoreMiniCanvas.gameObject, "ShootButton", typeof(Button), typeof(ShootingStartBullet));
            // The boss starts hidden with zero gravity and speed 5, flagged as the boss object,
            // and shares the aim's ShootingRockOnObj.
            c.BossObj = AimOff(Obj("BossObj", typeof(ShootingBossController), typeof(Rigidbody2D)));
            c.BossObj.GetComponent<Rigidbody2D>().gravityScale = 0f;
            var boss = c.BossObj.GetComponent<ShootingBossController>();
            boss.isBossObj = true;
            boss.speed = 5f;
            boss.gameController = c;
            boss.rockOnObj = aim.GetComponent<ShootingRockOnObj>();
            // The explosion object is hidden and held by the boss.
            boss.Explosion = AimOff(Obj("Explosion", typeof(ShootingExplosion)));
            // BossTarget reads c.BossObj and c.RockOnImage, so both must be set above. The three
            // targets are children of the hidden boss and start inactive with it.
            c.bossTarget1 = BossTarget(c, "BossTarget1");
            c.bossTarget2 = BossTarget(c, "BossTarget2");
            c.bossTarget3 = BossTarget(c, "BossTarget3");
            c.DescriptionCanvas = Obj("DescriptionCanvas", typeof(Canvas)).GetComponent<Canvas>();
            c.DescriptionSkipToggle = AimSkipToggle(c.DescriptionCanvas.gameObject, c.SkipDescription);
            var how = Obj(c.DescriptionCanvas.gameObject, "GameObject", typeof(ShootingHowToPlay)).GetComponent<ShootingHowToPlay>();
            how.DescriptionSkipToggle = c.DescriptionSkipToggle;
            // The demo's moving aim points back at the demo. The two demo enemies are hidden,
            // tagged EnemyPlayer, and carry only colliders.
            how.RockOnMoveImage = Obj(how.gameObject, "RockOnMoveImage", typeof(BoxCollider2D), typeof(ShootingHowToPlayTrigger));
            how.RockOnMoveImage.GetComponent<ShootingHowToPlayTrigger>().howToPlay = how;
            how.rightEnemy = AimOff(Tagged("EnemyPlayer", Obj(how.gameObject, "rightEnemy", typeof(BoxCollider2D))));
            how.leftEnemy = AimOff(Tagged("EnemyPlayer", Obj(how.gameObject, "leftEnemy", typeof(BoxCollider2D))));
            c.PauseCanvas = AimPauseCanvas();
        });
        // The target prefabs the two launch pads' pools hold (one flies right, one left).
        Prefab("Shooting/ShootingTargetLeft", () => ShootingTargetPrefab(1));
        // The left prefab gets direction 1 and the right prefab gets -1.
        Prefab("Shooting/ShootingTargetRight", () => ShootingTargetPrefab(-1));
    }

    /// <summary>
    /// Returns its argument so that it can wrap an Obj call inline.
    /// </summary>
    private static GameObject AimOff(GameObject g) { g.SetActive(false); return g; }

    private static Toggle AimSkipToggle(GameObject canvas, System.Action skip)
    {
        var t = Obj(canvas, "DescriptionSkipToggle", typeof(Toggle)).GetComponent<Toggle>();
        // The toggle's value is ignored, so any change calls skip.
        t.onValueChanged.AddListener(on => skip());
        return t;
    }

    // The pause canvas (hidden) and the pause button's controller.
    private static Canvas AimPauseCanvas()
    {
        // The controller sits on a separate PauseButton object that has a Button, and it holds the
        // hidden canvas.
        var canvas = AimOff(Obj("PauseCanvas", typeof(Canvas))).GetComponent<Canvas>();
        Obj("PauseButton", typeof(Button), typeof(PauseCanvasController)).GetComponent<PauseCanvasController>().PauseCanvas = canvas;
        return canvas;
    }

    private static GameObject ArcheryItem(GameObject parent, string name, int type)
    {
        // Every item is tagged EnemyPlayer, and its type number comes from the caller.
        var g = Tagged("EnemyPlayer", Obj(parent, name, typeof(Image), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(ArcheryItemHitTrigger)));
        g.GetComponent<ArcheryItemHitTrigger>().itemType = type;
        return g;
    }

    private static GameObject LaunchPad(GameObject canvas, string name, string target)
    {
        var g = Obj(canvas, name, typeof(GenericPool));
        // PooledObject is set by reflection as a non-public instance field and receives the
        // ShootingTarget component of the loaded prefab. If GetField finds no such field, SetValue
        // is called on null and throws NullReferenceException. The same happens when
        // Resources.Load returns null.
        typeof(GenericPool).GetField("PooledObject", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(g.GetComponent<GenericPool>(), Resources.Load<GameObject>(target).GetComponent<ShootingTarget>());
        return g;
    }

    private static GameObject ShootingTargetPrefab(int direction)
    {
        // Every target is tagged EnemyPlayer and differs only in direction.
        var g = Tagged("EnemyPlayer", Obj("ShootingTarget", typeof(Image), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(ShootingTarget)));
        g.GetComponent<ShootingTarget>().direction = direction;
        return g;
    }

    private static ShootingBossController BossTarget(ShootingGameController c, string name)
    {
        // Each target carries its own ShootingBossController with isBossObj left at its default.
        // It points at the same controller and aim as the boss.
        var t = Obj(c.BossObj, name, typeof(BoxCollider2D), typeof(ShootingBossController)).GetComponent<ShootingBossController>();
        t.gameController = c;
        t.rockOnObj = c.RockOnImage.GetComponent<ShootingRockOnObj>();
        return t;
    }
}
