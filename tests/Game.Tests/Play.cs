// Test helpers: a fresh engine with its own prefs and NCMB files, driven by the host's commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using NCMB;
using StubEngine;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play : IDisposable
{
    public readonly List<string> Log = new List<string>();
    private readonly string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    public Play(Action<Play> beforeStart = null, string scene = "Title")
    {
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_PREFS", Path.Combine(dir, "prefs.json"));
        Environment.SetEnvironmentVariable("NCMB_DATA", Path.Combine(dir, "ncmb.json"));
        Debug.Sink = Log.Add;
        RestoreAppState();
        ResourceCache.Clear();
        beforeStart?.Invoke(this);
        SceneTable.Boot(scene);
        Engine.Frame();
    }

    // The app's static state across scenes (AllGameDifinition) starts as at a fresh start.
    private static readonly Dictionary<FieldInfo, object> initial = new Dictionary<FieldInfo, object>();
    private static void RestoreAppState()
    {
        var fields = typeof(AllGameDifinition).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        if (initial.Count == 0) foreach (var f in fields) initial[f] = Copy(f.GetValue(null));
        foreach (var f in fields) f.SetValue(null, Copy(initial[f]));
    }
    private static object Copy(object v)
    {
        if (v is Array a) return a.Clone();
        return v is System.Collections.IDictionary ? Activator.CreateInstance(v.GetType(), v) : v;
    }

    public void Do(params string[] lines)
    {
        foreach (var line in lines)
        {
            Commands.Run(line);
            Engine.Frame();
        }
    }

    public T Get<T>(string objectName = null) where T : Component
    {
        return (T)Commands.Find(typeof(T).Name + (objectName == null ? "" : "@" + objectName));
    }

    public string Scene { get { return Engine.ActiveScene; } }

    // Archery from its start: rounds 1, 2, 3, 4, 5, 8 and 12, the aim dragged and held, or an item
    // touched while held.
    public void Archery()
    {
        Do("ArcheryGameController2.GameStart");
        var rounds = new[] { "680 388/1.3/", "610 380/1.3/", "668 376/0.7/", "668 376/0.3/", "610 380/1.3/", "668 376/0/Mushroom", "668 376/0/ApplePeople" };
        foreach (var r in rounds.Select(r => r.Split('/')))
        {
            if (r[0] != "680 388") Do("ArcheryGameController2.NextPlay");
            Do("drag ArcheryRockOnMove 667 375 " + r[0] + " hold", "wait " + r[1]);
            if (r[2] != "") Do("hit RockOnTrigger " + r[2], "hit RockOnTrigger " + r[2] + " stay");
            Do("drop ArcheryRockOnMove", "wait 2");
        }
    }

    // In a run-up event: taps run (about 16 a second) until the athlete reaches x.
    public void RunUpTo(string controller, float x)
    {
        var athlete = GameObject.Find("Player").transform;
        for (int i = 0; i < 500 && athlete.position.x < x; i++) Do(controller + ".RunButtonClick", "wait 0.02");
    }

    // Waits until the athlete comes down to the ground (y 0) and raises his touch on the
    // GameController's landing trigger; his x is returned.
    public float Land()
    {
        var athlete = GameObject.Find("Player").transform;
        Do("wait 0.3");
        for (int i = 0; i < 500 && athlete.position.y > 0; i++) Do("wait 0.02");
        Do("hit GameController Player");
        return athlete.position.x;
    }

    // Runs frames until done holds (3000 at most) and checks that it does.
    public static void Until(Func<bool> done)
    {
        for (int i = 0; i < 3000 && !done(); i++) Engine.Frame();
        Assert.True(done());
    }

    // The first record's value under key on the ranking store (null where it has none).
    public static object Ranked(string key)
    {
        object v = null;
        new NCMBQuery<NCMBObject>("highScore").FindAsync((List<NCMBObject> l, NCMBException e) => { if (l.Count > 0 && l[0].ContainsKey(key)) v = l[0][key]; });
        Engine.Frame();
        return v;
    }

    // In a race (ev "Running" or "Hurdle"): the demo skipped, the start button and the walk-in's
    // animation events, up to the end of the countdown; or walks times that with a tap during the
    // countdown (a false start).
    public void Walk(string ev, int walks = 1)
    {
        Do("set Toggle@DescriptionSkipToggle.isOn true");
        for (int k = 0; k < walks; k++)
        {
            Do(ev + "GameController.GameStart", ev + "Player.StopHandUpAnimation", ev + "EnemyPlayer.StopHandUpAnimation", "wait 2",
                ev + "Player.StopStartAnimation", ev + "EnemyPlayer.StopStartAnimation");
            Do(walks > 1 ? new[] { "wait 2", ev + "GameController.RunButtonClick", "wait 3" } : new[] { "wait 3.9" });
        }
    }

    // The last of the countdown; from START (its game time is returned) frames keep to the wall clock.
    public float RaceStart()
    {
        Engine.RealTime = true;
        while (!Log.Contains("set running status : True")) Do("wait 0.02");
        return Time.time;
    }

    // Runs frames (doing act before each) until the runner passes x, then raises the goal contact.
    public float RunTo(string runner, float x, Action<int> act)
    {
        var g = GameObject.Find(runner);
        for (int i = 0; g.transform.position.x < x && i < 2000; i++) { act(i); Do("wait 0.02"); }
        Do("hit groundGoalObj(Clone) " + runner);
        Engine.RealTime = false;
        return Time.time;
    }

    // The 100 m from the demo's skip to both runners' goals, with timing taps every 0.9 s that land
    // the sweeping slider near 50 (Excellent); the player's START and goal times are returned.
    public (float start, float goal) Run100()
    {
        Walk("Running");
        float start = 0, goal = 0;
        try
        {
            start = RaceStart();
            goal = RunTo("Player", 170f, i => { if (i % 45 == 0) Do("RunningGameController.StopTimingSlider"); });
        }
        finally { Engine.RealTime = false; }
        RunTo("EnemyPlayer", 170f, i => { });
        return (start, goal);
    }

    public void NoExceptions()
    {
        Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
    }

    public void Dispose()
    {
        Debug.Sink = Console.WriteLine;
        try { Directory.Delete(dir, true); } catch (IOException) { }
    }
}
