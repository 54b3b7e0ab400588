using System;
using System.IO;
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
