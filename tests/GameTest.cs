using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine loop is one per process: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of the tests that play the game through the host's scenes: saves go to a folder of the test's own,
// and the engine's random numbers are seeded so that a run repeats.
public abstract class GameTest : IDisposable
{
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "ati-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("ATI_DATA_PATH", dataPath);
    }

    // A new game for the user, started from scene 0 as the program starts it, running.
    protected GameManager NewGame(string user = "tester")
    {
        Engine.SetRandomSeed(1);
        return Program.StartGame(user);
    }

    public void Dispose()
    {
        if (Directory.Exists(dataPath))
            Directory.Delete(dataPath, true);
    }
}
