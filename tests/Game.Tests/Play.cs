// Test helpers: a fresh engine with its own prefs and NCMB files, driven by the host's commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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
