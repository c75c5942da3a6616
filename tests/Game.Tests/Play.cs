// Test helpers: a fresh engine with its own prefs and NCMB files, driven by the host's commands.
using System;
using System.Collections.Generic;
using System.IO;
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
        typeof(AllGameDifinition).TypeInitializer.Invoke(null, null); // the app's state across scenes starts anew
        ResourceCache.Clear();
        beforeStart?.Invoke(this);
        SceneTable.Boot(scene);
        Engine.Frame();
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
