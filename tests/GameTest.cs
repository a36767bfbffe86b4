using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the stand-in afresh, in its own persistent data folder, with the log silenced.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Host.Reset(folder);
        Host.LogWriter = TextWriter.Null;
    }

    public void Dispose() => Directory.Delete(folder, true);

    /// <summary>The mouse from the next frame on, over a world point.</summary>
    protected static void Mouse(Vector3 world, bool held = true) => Input.SetMouse(Camera.main.WorldToScreenPoint(world), held);
}
