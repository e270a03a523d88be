using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example host does, and reads what it logged.</summary>
static class Game
{
    public static readonly List<string> Log = new List<string>();

    static Game()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "slots-tests-" + Environment.ProcessId);
        Application.logMessageReceived += (message, stack, type) => Log.Add(type == LogType.Log ? message : type + ": " + message);
        // Nothing listens there: the promo requests fail at once unless a test starts a server.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
        // The ad settings are read once per run; this run starts with none stored.
        PlayerPrefs.DeleteAll();
        RuntimeHelpers.RunClassConstructor(typeof(SpinCounter).TypeHandle);
    }

    /// <summary>A new start of the app; fresh clears the saved profile first.</summary>
    public static void Boot(bool fresh = true)
    {
        Runtime.Reset();
        // A new process would start without the last World listening for the resources.
        typeof(ResourcesManager).GetField("OnResourcesLoaded", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        if (fresh) PlayerPrefs.DeleteAll();
        Log.Clear();
        Scene.Boot();
        Scene.Settle();
        Assert.DoesNotContain(Log, line => line.StartsWith("Exception"));
    }

    /// <summary>A line of the host's input: a tap or a key, then the frames after it.</summary>
    public static void Input(string line)
    {
        Scene.Input(line);
        Scene.Settle();
    }

    public static bool Logged(string text) { return Log.Exists(line => line.Contains(text)); }

    public static int Count(string text) { return Log.FindAll(line => line.Contains(text)).Count; }

    public static T Static<T>(Type type, string field)
    {
        return (T)type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
    }

    public static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
    }

    /// <summary>Makes the next Random.Range(0, 100) give this value.</summary>
    public static void NextDraw(int value)
    {
        for (int seed = 0; ; seed++)
        {
            UnityEngine.Random.InitState(seed);
            if (UnityEngine.Random.Range(0, 100) != value) continue;
            UnityEngine.Random.InitState(seed);
            return;
        }
    }
}
