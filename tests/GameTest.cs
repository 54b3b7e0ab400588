using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ScenePlayer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from an empty scene and empty PlayerPrefs; what the game writes to the
/// console is kept in Log.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Log = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly SceneRunner runner;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "waterpark-tests"));
        // Each test is a new launch: static references, events, store connections and flags start empty.
        foreach (var type in typeof(GameManager).Assembly.GetTypes().Concat(typeof(Engine).Assembly.GetTypes()))
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsInitOnly && !f.IsLiteral && !type.ContainsGenericParameters
                    && (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || typeof(Delegate).IsAssignableFrom(f.FieldType) || f.FieldType.IsInterface || f.FieldType == typeof(bool)))
                    f.SetValue(null, f.FieldType == typeof(bool) ? false : null);
        Area730.Notifications.AndroidNotifications.scheduled.Clear();
        PhotonNetwork.room = new Room();
        Engine.Reset();
        Console.SetOut(Log);
        runner = new SceneRunner(Log);
    }

    /// <summary>Runs player commands, one a line, and returns everything printed so far.</summary>
    protected string Play(string commands)
    {
        runner.Run(new StringReader(commands));
        return Log.ToString();
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }
}
