/*
 * Runs levels driven by WaveManager and checks spawning, wave order, the progress bar, the wave
 * number label, winning and payout. Foe builds a still enemy with a fixed seed and optional
 * gravity. Spawn attaches a spawn method to the manager and adds it as its own wave, so the order
 * of Spawn calls sets the wave order. The tests then step time and read the manager's
 * EnemiesOnScreen lists per enemy type.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WaveLevelTests : GameTest
{
    [Fact]
    public void AWaveSpawnsAFishThatTheHeldShipShootsDownAndItsWorthIsPaid()
    {
        var ship = Level();
        var waves = new GameObject("WaveManager").AddComponent<WaveManager>();
        var spawn = waves.gameObject.AddComponent<SpawnMethodUniformRandom>();
        spawn.enemyPref = Scenes.FlyingFish().gameObject;
        spawn.spawnNumber = 1;
        spawn.spawnRangeBottomLeft = new Vector2(4, -1);
        spawn.spawnRangeUpRight = new Vector2(6, 1);
        // One 60-second wave spawning one fish in x 4..6, y -1..1.
        waves.waves.Add(new WaveManager.Wave { waveLength = 60, spawnMethods = { spawn } });

        Grab(ship);
        var fish = waves.EnemiesOnScreen["FlyingFish"][0].GetComponent<FlyingFishFighter>();
        Assert.True(ship.GetComponent<ShipMovement>().touchingShip);

        Assert.True(Host.StepUntil(() =>
        {
            // Each step steers the held ship to x = -5 at the fish's height, keeping it in line
            // until the fish is gone.
            if (fish) Mouse(new Vector3(-5, fish.transform.position.y));
            return !fish;
        }, 60 * 20));
        Assert.True(fish.health <= 0);
        // The save goes from 100 to 110 and the run total is 10, the fish's worth.
        Assert.Equal(110, GameSaveManager.Instance.Currency);
        Assert.Equal(10, InGameMenu.Instance.currencySumThisRun);
        Assert.Empty(waves.EnemiesOnScreen["FlyingFish"]);
        Assert.Empty(Host.Errors);
    }

    static WaveManager Manager() => new GameObject("WaveManager").AddComponent<WaveManager>();

    /// <summary>A still enemy whose seed sets its centre y (1 + 2 seed), falling out of range under gravity.</summary>
    static GameObject Foe(string type, float gravity = 0)
    {
        var go = Host.Prefab(type);
        go.tag = "Enemy";
        go.AddComponent<Rigidbody2D>().gravityScale = gravity;
        var foe = go.AddComponent<ParakeetElite>();
        foe.enemyType = type;
        // Speed 0 keeps it at its spawn point unless gravity pulls it down, out of range, where
        // RangeCheckDestroy removes it.
        foe.speed = 0;
        foe.buffPref = Host.Prefab("Buff");
        go.AddComponent<RangeCheckDestroy>();
        return go;
    }

    static T Spawn<T>(WaveManager wm, string type, float length, float interval, float y, float gravity = 0) where T : SpawnMethod
    {
        var s = wm.gameObject.AddComponent<T>();
        s.enemyPref = Foe(type, gravity);
        // dynamic binds these fields on the concrete spawn method at run time, so they need not
        // exist on SpawnMethod; a missing name throws RuntimeBinderException.
        dynamic d = s;
        d.spawnInterval = interval;
        d.maxOfTheSameType = 3;
        // A fixed seed of 0.5 puts every foe's movement centre at y = 1 + 2 × 0.5 = 2.
        d.enemySeedRange = new Vector2(0.5f, 0.5f);
        d.spawnRangeBottomLeft = new Vector2(0, y);
        // Spawn area: x from 0 to 6 and y from y to y + 3.
        d.spawnRangeUpRight = new Vector2(6, y + 3);
        wm.waves.Add(new WaveManager.Wave { waveLength = length, spawnMethods = { s } });
        return s;
    }

    /// <summary>
    /// Fails if the time isn't reached within 9999 steps.
    /// </summary>
    static void Until(float t) => Assert.True(Host.StepUntil(() => Time.time >= t, 9999));

    [Fact]
    public void WavesPlayInOrderTheBarAndWaveNumberFollowAndTheWinRunsOnce()
    {
        var ship = Level();
        var wm = Manager();
        // Wave A lasts 2 s and spawns one per try; wave B lasts 3 s, one every 0.9 s. The bar's
        // max is 2 + 3 = 5.
        Spawn<SpawnMethodUniformRandom>(wm, "A", 2, 1, 2).spawnNumber = 1;
        Spawn<SpawnMethodTimedUR>(wm, "B", 3, 0.9f, 2);
        var bar = Scenes.Child("Bar", null).AddComponent<Slider>();
        new GameObject("Progress").AddComponent<ProgressManager>().progressSlider = bar;
        var number = new GameObject("Number").AddComponent<TestWaveNumber>();
        number.waveLengths.AddRange(new[] { 2, 3, 9 });
        var label = number.waveNumberLabel = Scenes.Label("Wave", null);
        var log = new StringWriter();
        Host.LogWriter = log;

        Host.Step();
        Assert.Equal(5, bar.maxValue);
        Assert.Equal("1", label.text);
        // At 2.9 s wave 2 is running but has not yet spawned any B.
        Until(2.9f);
        Assert.Single(wm.EnemiesOnScreen["A"]);
        Assert.False(wm.EnemiesOnScreen.ContainsKey("B"));
        Assert.Equal("2", label.text);
        // The bar follows the elapsed time.
        Assert.Equal(Time.time, bar.value, 0.02f);
        Assert.True(Host.StepUntil(() => ship.GetComponent<ShipMovement>().Won, 9999));
        // The win comes as the last wave ends at 5 s, with B at its cap of 3.
        Assert.Equal(5, Time.time, 0.02f);
        Assert.Equal(3, wm.EnemiesOnScreen["B"].Count);
        Host.Step(600);
        Assert.Equal(5, bar.value);
        Assert.True(InGameMenu.Instance.wonButtonRef.activeSelf);
        // The "Scene" line is logged exactly once though 600 more steps pass, so the win runs
        // once.
        Assert.Single(log.ToString().Split('\n'), l => l.Trim() == "Scene");
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void UniformTriesOncePerIntervalInRangeSeededApartAndAFullCapSpawnsNothing()
    {
        var wm = Manager();
        var u = Spawn<SpawnMethodUniformRandom>(wm, "P", 60, 1, 0);
        u.checkOverlapOfTheSameType = true;
        // With radius 2, each new foe must lie at least 2 from the others.
        u.overlabCheckRadius = 2;
        var counts = new int[5];
        Host.StepSeconds(0.5f);
        // Sampled half a second into each interval: one more per second until the cap of 3.
        for (int i = 0; i < 5; i++, Host.StepSeconds(1)) counts[i] = wm.EnemiesOnScreen["P"].Count;
        Assert.Equal(new[] { 1, 2, 3, 3, 3 }, counts);
        var all = wm.EnemiesOnScreen["P"];
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Enemy").Length);
        foreach (var e in all)
        {
            var p = e.transform.position;
            Assert.InRange(p.x, 0, 6);
            Assert.InRange(p.y, 0, 3);
            Assert.Equal(2, e.GetComponent<ParakeetElite>().movementCenter.y);
            Assert.All(all.Where(o => o != e), o => Assert.True(Vector3.Distance(p, o.transform.position) >= 2));
        }
    }

    [Fact]
    public void TimedQueuesOnePerIntervalAndSpawnsAQueuedOneAsSoonAsTheCapHasRoom()
    {
        var wm = Manager();
        // Gravity 1 makes foes fall out of range; the cap is 2 and the interval 0.5 s.
        Spawn<SpawnMethodTimedUR>(wm, "P", 60, 0.5f, 0, 1).maxOfTheSameType = 2;
        Host.StepSeconds(0.49f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        // The first spawn comes at 0.5 s.
        Host.StepSeconds(0.02f);
        Assert.Single(wm.EnemiesOnScreen["P"]);
        Host.StepSeconds(0.5f);
        var first = wm.EnemiesOnScreen["P"].ToList();
        // For 240 steps the count stays at 2: when a falling foe is destroyed, a queued one takes
        // its place at once.
        for (int i = 0; i < 240; i++, Host.Step()) Assert.Equal(2, wm.EnemiesOnScreen["P"].Count);
        // Unity's null check on a destroyed object: every foe of the first pair is gone.
        Assert.All(first, e => Assert.False(e));
        Assert.Empty(Host.Errors);
    }
}
