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

    /// <summary>A level as its scene holds it: the persistent managers, camera, ship, menu and
    /// the health pickup in Resources.</summary>
    protected static ShipAttacking Level()
    {
        Scenes.PersistentManagers();
        Scenes.Camera();
        var ship = Scenes.Ship();
        Scenes.Menu();
        Scenes.HealthPickup();
        return ship;
    }

    /// <summary>Steps past the 4 s intro and grabs the ship with the mouse.</summary>
    protected static void Grab(ShipAttacking ship)
    {
        Host.StepSeconds(4.1f);
        Mouse(ship.transform.position);
        Host.Step();
    }

    /// <summary>The mouse from the next frame on, over a world point.</summary>
    protected static void Mouse(Vector3 world, bool held = true) => Input.SetMouse(Camera.main.WorldToScreenPoint(world), held);
}
