// Scene table: the canoe event (Canoe, playList 10, portrait): the canoe with its paddle, shot
// positions, laser, shield and child canoes; the emitter with its enemy waves; the boss and its two
// bullet pools; the how-to demo; and the prefabs (bullets, explosions, waves, item, gate, goal).
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneTable
{
    /// <summary>
    /// Install calls this through reflection, like every static non-public method whose name starts
    /// with Register. It stores the Canoe scene's builder and the prefab builders under their
    /// Resources paths.
    /// </summary>
    private static void RegisterCanoe()
    {
        // The builder runs at each load of the scene, after every Prefab below has been
        // registered, so the Resources loads inside it find their builders.
        Scene("Canoe", () =>
        {
            MainCamera();
            Obj("ObjectPool", typeof(ObjectPool));
            // The game controller and the stage controller sit on one object tagged
            // GameController.
            var gc = Tagged("GameController", Obj("GameController", typeof(CanoeGameController), typeof(StageController)));
            var c = gc.GetComponent<CanoeGameController>();
            c.playerObj = CanoeCanoe();
            var emitter = Obj("Emitter", typeof(CanoeEmitter));
            // The emitter sits at y 5, above the canoe at y -3.
            emitter.transform.position = new Vector3(0f, 5f, 0f);
            var e = emitter.GetComponent<CanoeEmitter>();
            // The waves array is kept in order, Wave1 to Wave3.
            e.waves = new[] { CanoeLoad("Canoe/Wave1"), CanoeLoad("Canoe/Wave2"), CanoeLoad("Canoe/Wave3") };
            e.waveItem = CanoeLoad("Canoe/WaveItem");
            e.randomWaves = new[] { CanoeLoad("Canoe/RandomItem") };
            c.emitter = emitter;
            c.enemyObj = CanoeBoss();
            c.gateObj = CanoeLoad("Canoe/Gate");
            c.goalObj = CanoeLoad("Canoe/Goal");
            c.DescriptionCanvas = Obj("DescriptionCanvas", typeof(Canvas)).GetComponent<Canvas>();
            // The same skip toggle is handed to the how-to demo, so the demo and the controller
            // share it.
            c.DescriptionSkipToggle = AimSkipToggle(c.DescriptionCanvas.gameObject, c.SkipDescription);
            CanoeHowTo(c.DescriptionCanvas.gameObject, c.DescriptionSkipToggle);
        });
        Prefab("Canoe/shooting/PlayerBullet", () => CanoeBulletPrefab("PlayerBullet", false));
        Prefab("Canoe/shooting/PlayerBullet2", () => CanoeBulletPrefab("PlayerBullet2", false));
        Prefab("Canoe/shooting/HowToBullet", () => CanoeBulletPrefab("HowToBullet", true));
        Prefab("Canoe/shooting/EnemyBullet", () =>
        {
            // The enemy's bullet carries the Spear tag, like the boss bullets. It has no gravity
            // and speed 5.
            var g = Tagged("Spear", Obj("EnemyBullet", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(CanoeMiniEnemyBullet)));
            g.GetComponent<Rigidbody2D>().gravityScale = 0f;
            g.GetComponent<CanoeMiniEnemyBullet>().speed = 5;
            return g;
        });
        Prefab("Canoe/shooting/BossBullet1", () => CanoeBossBullet(1));
        Prefab("Canoe/shooting/BossBullet2", () => CanoeBossBullet(2));
        Prefab("Canoe/shooting/Explosion", () => Obj("Explosion", typeof(Animator), typeof(CanoeExplosion)));
        // Both explosions use the same components and differ only in name.
        Prefab("Canoe/shooting/ExplosionBig", () => Obj("ExplosionBig", typeof(Animator), typeof(CanoeExplosion)));
        // Waves of enemies coming down from the emitter: three in a row (one shooting), two weaving,
        // one strong.
        Prefab("Canoe/Wave1", () => CanoeWave("Wave1", CanoeMiniEnemy("EnemyA1", -1.5f, 1, 1, true), CanoeMiniEnemy("EnemyA2", 0f, 1, 1, false), CanoeMiniEnemy("EnemyA3", 1.5f, 1, 1, false)));
        // These ships are type 2 with strength 1. The second one shoots.
        Prefab("Canoe/Wave2", () => CanoeWave("Wave2", CanoeMiniEnemy("EnemyB1", -1f, 2, 1, false), CanoeMiniEnemy("EnemyB2", 1f, 2, 1, true)));
        // A single type 1 ship with strength 2 that shoots.
        Prefab("Canoe/Wave3", () => CanoeWave("Wave3", CanoeMiniEnemy("EnemyC1", 0f, 1, 2, true)));
        // The item carrier, turned to come down, leaves the item when shot.
        Prefab("Canoe/WaveItem", () =>
        {
            var carrier = CanoeMiniEnemy("ItemEnemy", 0f, 4, 1, false);
            // A turn of 180° about z points the carrier down the screen.
            carrier.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
            // The Item prefab is loaded while the wave is built, so the carrier leaves that prefab
            // behind.
            carrier.GetComponent<CanoeMiniEnemy>().item = CanoeLoad("Canoe/Item");
            return CanoeWave("WaveItem", carrier);
        });
        Prefab("Canoe/Item", () =>
        {
            var g = Obj("Item", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(CanoeItem));
            g.GetComponent<Rigidbody2D>().gravityScale = 0f;
            return g;
        });
        // A falling present worth 1000 points.
        Prefab("Canoe/RandomItem", () =>
        {
            var g = Obj("RandomItem");
            // The collider and the script sit on the child "present", not on the RandomItem root.
            var r = Obj(g, "present", typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(CanoeRandomItem)).GetComponent<CanoeRandomItem>();
            r.itemType = 1;
            r.itemPoint = 1000;
            r.startPos = new Vector2(0f, 5f);
            // resultText sits in a Canvas under the present, so it moves with it.
            r.resultText = Obj(Obj(r.gameObject, "Canvas", typeof(Canvas)), "resultText", typeof(Text)).GetComponent<Text>();
            return g;
        });
        Prefab("Canoe/Gate", () =>
        {
            var g = Obj("Gate", typeof(CanoeFieldMove));
            // Gate and Goal use the same moving script; only the gate sets isGate.
            g.GetComponent<CanoeFieldMove>().isGate = true;
            // LeftGate and RightGate share trigger type 2. GateSuccess has 1 and the goal line has
            // 3; CanoeTrigger tells them apart by this number.
            CanoeTrigger(g, "LeftGate", 2);
            CanoeTrigger(g, "RightGate", 2);
            CanoeTrigger(g, "GateSuccess", 1);
            return g;
        });
        Prefab("Canoe/Goal", () =>
        {
            var g = Obj("Goal", typeof(CanoeFieldMove));
            CanoeTrigger(g, "GoalLine", 3);
            return g;
        });
    }

    /// <summary>
    /// Resources.Load returns the prefab asset, so every field set from this holds the prefab and
    /// not a placed copy.
    /// </summary>
    private static GameObject CanoeLoad(string path) { return Resources.Load<GameObject>(path); }

    // The player's canoe, low on the screen.
    private static GameObject CanoeCanoe()
    {
        var p = Tagged("Player", Obj("Player", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(AudioSource), typeof(CanoePlayer)));
        p.transform.position = new Vector3(0f, -3f, 0f);
        var player = p.GetComponent<CanoePlayer>();
        player.bullet = CanoeLoad("Canoe/shooting/PlayerBullet");
        player.bullet2 = CanoeLoad("Canoe/shooting/PlayerBullet2");
        player.explosionMini = CanoeLoad("Canoe/shooting/Explosion");
        player.explosionBig = CanoeLoad("Canoe/shooting/ExplosionBig");
        player.mixer = audioMixer;
        float[] shotX = { -0.2f, 0.2f, -0.3f, 0f, 0.3f };
        // The five shot positions sit 0.5 above the canoe's centre: shotPosition1 and 2 at x -0.2
        // and 0.2, shotPosition3 to 5 at x -0.3, 0 and 0.3.
        for (int i = 0; i < shotX.Length; i++) Obj(p, "shotPosition" + (i + 1)).transform.localPosition = new Vector3(shotX[i], 0.5f, 0f);
        Obj(p, "Paddle", typeof(CanoePaddle)).GetComponent<CanoePaddle>().speed = 3f;
        player.mutekiImage = Obj(p, "mutekiImage", typeof(SpriteRenderer));
        // The laser beam carries the Finish tag and starts shut.
        AimOff(Tagged("Finish", Obj(p, "playerLaserBeam", typeof(BoxCollider2D), typeof(CanoeLaserBeam))));
        for (int i = 1; i <= 4; i++)
        {
            var mini = AimOff(Obj(p, "miniPlayer" + i, typeof(CanoeMiniPlayer))).GetComponent<CanoeMiniPlayer>();
            // The mini canoes alternate sides and step outward: i 1 gives x -0.6, 2 gives 0.6, 3
            // gives -1.2 and 4 gives 1.2.
            mini.transform.localPosition = new Vector3(i % 2 == 1 ? -0.6f * ((i + 1) / 2) : 0.6f * (i / 2), 0f, 0f);
            // Each mini canoe fires the canoe's first bullet prefab every 0.3.
            mini.bullet = player.bullet;
            mini.shotDelay = 0.3f;
        }
        // The defense starts shut and is given the canoe's CanoePlayer.
        AimOff(Obj(p, "Defense", typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(CanoePlayerDefense))).GetComponent<CanoePlayerDefense>().player = player;
        return p;
    }

    // The boss (shut until the waves are over) and its two bullet pools.
    private static GameObject CanoeBoss()
    {
        // The boss carries the EnemyPlayer tag, like the mini enemies. It sits at y 3 with no
        // gravity.
        var g = AimOff(Tagged("EnemyPlayer", Obj("Enemy", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(CanoeEnemy))));
        g.transform.position = new Vector3(0f, 3f, 0f);
        g.GetComponent<Rigidbody2D>().gravityScale = 0f;
        var boss = g.GetComponent<CanoeEnemy>();
        boss.explosion = CanoeLoad("Canoe/shooting/ExplosionBig");
        // Both pools are children of the boss. Pool 1 holds type 1 bullets and pool 2 holds type
        // 2.
        boss.bulletPool = CanoePool(g, "BulletPool1", "Canoe/shooting/BossBullet1");
        boss.bulletPool2 = CanoePool(g, "BulletPool2", "Canoe/shooting/BossBullet2");
        return g;
    }

    private static GenericPool CanoePool(GameObject parent, string name, string bullet)
    {
        var pool = Obj(parent, name, typeof(GenericPool)).GetComponent<GenericPool>();
        // PooledObject is a non-public instance field, so it can only be set by reflection. It
        // takes the CanoeEnemyBullet component of the loaded bullet prefab.
        typeof(GenericPool).GetField("PooledObject", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(pool, CanoeLoad(bullet).GetComponent<CanoeEnemyBullet>());
        return pool;
    }

    // The how-to demo in the description canvas: the canoe shooting from its pool, the phone, the
    // gate it passes and the enemy it shoots.
    private static void CanoeHowTo(GameObject canvas, Toggle skip)
    {
        Obj(canvas, "ObjectPoolGui", typeof(CanoeHowToObjectPool));
        var how = Obj(canvas, "GameObject", typeof(CanoeHowToPlay)).GetComponent<CanoeHowToPlay>();
        how.DescriptionSkipToggle = skip;
        how.bullet = CanoeLoad("Canoe/shooting/HowToBullet");
        how.player = Tagged("Player", Obj(how.gameObject, "HowToPlayer", typeof(BoxCollider2D)));
        // The demo works in canvas pixels. Its two shot positions sit 20 to each side and 60 above
        // the demo canoe.
        Obj(how.player, "shotPosition1").transform.localPosition = new Vector3(-20f, 60f, 0f);
        Obj(how.player, "shotPosition2").transform.localPosition = new Vector3(20f, 60f, 0f);
        how.gateObj = Obj(how.gameObject, "HowToGate");
        how.gateObj.transform.position = new Vector3(700f, 1400f, 0f);
        how.gateGoal = Obj(how.gateObj, "gateGoal");
        // The gate line sets isGate; the trigger on the demo enemy leaves it false.
        var line = Obj(how.gateObj, "HowToGateLine", typeof(BoxCollider2D), typeof(CanoeHowToPlayTrigger)).GetComponent<CanoeHowToPlayTrigger>();
        line.howToPlay = how;
        line.isGate = true;
        how.enemyObj = AimOff(Obj(how.gameObject, "HowToEnemy", typeof(Image), typeof(Animator), typeof(BoxCollider2D), typeof(CanoeHowToPlayTrigger)));
        how.enemyObj.transform.position = new Vector3(400f, 1400f, 0f);
        var target = how.enemyObj.GetComponent<CanoeHowToPlayTrigger>();
        target.howToPlay = how;
        // The explosion is a sibling under the canvas rather than a child of the enemy, and it
        // starts shut.
        target.explosion = AimOff(Obj(canvas, "HowToExplosion", typeof(Animator)));
    }

    private static GameObject CanoeBulletPrefab(string name, bool gui)
    {
        var g = Tagged("Bullet", Obj(name, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(CanoeBullet)));
        g.GetComponent<Rigidbody2D>().gravityScale = 0f;
        var b = g.GetComponent<CanoeBullet>();
        b.isGui = gui;
        // The GUI bullet, used by the how-to demo, gets speed 0; game bullets get speed 10.
        b.speed = gui ? 0 : 10;
        return g;
    }

    private static GameObject CanoeBossBullet(int type)
    {
        // Boss bullets have no Rigidbody2D, unlike the player and enemy bullets.
        var g = Tagged("Spear", Obj("BossBullet" + type, typeof(BoxCollider2D), typeof(CanoeEnemyBullet)));
        g.GetComponent<CanoeEnemyBullet>().enemyType = type;
        return g;
    }

    private static GameObject CanoeWave(string name, params GameObject[] ships)
    {
        var w = Obj(name, typeof(WaveScript));
        // Passing false keeps each ship's local position, so startPos and rotation stay relative
        // to the wave.
        foreach (var s in ships) s.transform.SetParent(w.transform, false);
        return w;
    }

    // An enemy ship (type 1 straight down, 2 weaving, 4 item carrier) starting above the screen; the
    // shooting ones fire from their shot position.
    private static GameObject CanoeMiniEnemy(string name, float x, int type, int strength, bool shoots)
    {
        var g = Tagged("EnemyPlayer", Obj(name, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Animator), typeof(CanoeMiniEnemy)));
        g.GetComponent<Rigidbody2D>().gravityScale = 0f;
        var e = g.GetComponent<CanoeMiniEnemy>();
        // Ships start at (x, 1); x spreads the ships of a wave apart.
        e.startPos = new Vector2(x, 1f);
        e.enemyType = type;
        e.strength = strength;
        e.speed = 1f;
        // One flag sets all three difficulty shot flags together.
        e.canShotNormal = e.canShotHard = e.canShotHell = shoots;
        e.bullet = CanoeLoad("Canoe/shooting/EnemyBullet");
        e.explosion = CanoeLoad("Canoe/shooting/Explosion");
        e.shotPositions = new[] { Obj(g, "shotPosition").transform };
        // The shot position is turned 180° so that shots leave downward.
        e.shotPositions[0].localRotation = Quaternion.Euler(0f, 0f, 180f);
        return g;
    }

    private static void CanoeTrigger(GameObject parent, string name, int type)
    {
        // Each trigger is a child of the moving piece, so it travels with it.
        Obj(parent, name, typeof(BoxCollider2D), typeof(CanoeTrigger)).GetComponent<CanoeTrigger>().triggerType = type;
    }
}
