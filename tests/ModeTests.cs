/*
 * Spawner, wave and game-mode behaviour is checked by stepping the host frame by frame and
 * watching what appears. Step advances one frame and returns only the tagged objects not returned
 * before, with Enemy as the default tag. Because `seen.Add` is false for a repeat, each spawn is
 * counted once. Host log output goes to `log` once a test assigns it, and Lines counts its lines
 * by prefix. EverFaster checks a list of spawn times for a given first time and for gaps that
 * shrink to a fastest gap.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ModeTests : GameTest
{
    readonly HashSet<GameObject> seen = new HashSet<GameObject>();
    readonly StringWriter log = new StringWriter();

    /// <summary>Steps a frame; returns the objects with the tag that appeared in it.</summary>
    List<GameObject> Step(string tag = "Enemy")
    {
        Host.Step();
        return GameObject.FindGameObjectsWithTag(tag).Where(seen.Add).ToList();
    }

    int Lines(string start) => log.ToString().Split('\n').Count(l => l.StartsWith(start));

    static GameObject Tagged(string name, string tag)
    {
        var go = Host.Prefab(name);
        go.tag = tag;
        return go;
    }

    /// <summary>
    /// The first time must be within 0.05 of `first`, each gap may exceed the one before by at most
    /// 0.02, and the last gap must be within 0.04 of `fastest`. At least two times are needed,
    /// since gaps.Last throws on an empty list.
    /// </summary>
    static void EverFaster(List<float> times, float first, float fastest)
    {
        var gaps = times.Zip(times.Skip(1), (a, b) => b - a).ToList();
        Assert.Equal(first, times[0], 0.05f);
        Assert.All(gaps.Zip(gaps.Skip(1)), g => Assert.True(g.Second <= g.First + 0.02f));
        Assert.Equal(fastest, gaps.Last(), 0.04f);
    }

    [Fact]
    public void TheFirstLevelPlaysFiveTimedWavesThenWinsOnce()
    {
        Scenes.PersistentManagers();
        var s = Scenes.Level1();
        Grab(GameObject.Find("Ship").GetComponent<ShipAttacking>());
        Host.LogWriter = log;
        var h = new string[6];
        var f = new string[6];
        while (s.wave <= 5)
        {
            int w = s.wave;
            // The wave is read before the step, so a spawn in the frame where the wave changes
            // counts for the wave that was running. h and f start null, and `+=` appends each
            // frame's count as a digit, so "111" means three frames with one spawn each.
            var got = Step().Select(g => g.name[0]).ToList();
            if (got.Contains('H')) h[w] += got.Count(c => c == 'H');
            if (got.Contains('F')) f[w] += got.Count(c => c == 'F');
        }
        var all = string.Join(" ", h.Zip(f, (a, b) => a + "/" + b).Skip(1));
        // As H/F per wave: wave 1 has three single H frames; wave 2 has five frames of one or two
        // H; wave 3 has two single F frames. Wave 4 has three H frames of one or two and three
        // single F; wave 5 has five H frames and four single F.
        Assert.Matches("^111/ [12]{5}/ /11 [12]{3}/111 [12]{5}/1111$", all);
        Assert.Contains("2", all);
        Host.Step(600);
        Assert.True(InGameMenu.Instance.wonButtonRef.activeSelf);
        // Exactly one logged line starts with "Scene" during the waves and the 600 frames after.
        Assert.Equal(1, Lines("Scene"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ASpawnerBurstsItsFullAmountAtItsPlaceEvenIfTheAmountChangesDuringTheCountdown()
    {
        var s = new GameObject("Spawner").AddComponent<EnemySpawner>();
        s.transform.position = new Vector3(9, 1);
        s.Enemy1 = Host.Prefab("E");
        s.spawnAmount = 2;
        s.spawnTime = 1;
        Host.StepSeconds(1.1f);
        Assert.Equal(2, s.transform.childCount);
        s.spawnAmount = 7;
        Host.StepSeconds(1.1f);
        // The second burst adds 2 again, not the 7 set after the first, for 4 children in all,
        // each at the spawner's position (9, 1).
        Assert.Equal(4, s.transform.childCount);
        foreach (Transform c in s.transform) Assert.Equal(s.transform.position, c.position);
    }

    [Fact]
    public void EndlessSendsRandomEnemiesAtX13EverFasterAndTheBackgroundSpeedsUpAndWraps()
    {
        var s = new GameObject("Spawner").AddComponent<EndlessSpawner>();
        s.Enemies.AddRange(new[] { Tagged("A", "Enemy"), Tagged("B", "Enemy") });
        s.initialWait = 1;
        s.SpawnInterval = 2;
        s.rateOfIncrease = 0.5f;
        s.fastestRate = 0.5f;
        var bg = new GameObject("Background").AddComponent<MovingBackground>();
        bg.increaseSpeed = true;
        bg.fastestSpeed = -3;
        bg.speedIncreaseAmount = 1;
        bg.endPosition = new Vector2(-10, 0);
        bg.respawnPosition = new Vector2(10, 0);
        var times = new List<float>();
        int wraps = 0;
        while (Time.time < 20)
        {
            float x = bg.transform.position.x;
            foreach (var e in Step())
            {
                Assert.Equal(new Vector3(13, 0), e.transform.position);
                times.Add(Time.time);
            }
            // The background moves left, so its x rising between frames means it jumped from the
            // end at -10 back to the respawn at 10.
            if (bg.transform.position.x > x) wraps++;
            Assert.InRange(bg.transform.position.x, -10, 10);
        }
        // The first spawn comes at 10 s, and gaps shrink to 0.5 s. Both prefabs are sent, and the
        // background ends at its fastest speed, -3, after three wraps.
        EverFaster(times, 10, 0.5f);
        Assert.Equal(new[] { "A(Clone)", "B(Clone)" }, seen.Select(g => g.name).Distinct().OrderBy(n => n));
        Assert.Equal(-3, bg.movingSpeed, 0.02f);
        Assert.Equal(3, wraps);
    }

    [Fact]
    public void AnEndlessKillAddsToTheScoreNotToTheCurrency()
    {
        var ship = Level();
        var stats = ship.GetComponent<ShipStats>();
        stats.Endless = true;
        var fish = Object.Instantiate(Scenes.FlyingFish());
        Grab(ship);
        Assert.True(Host.StepUntil(() =>
        {
            // While the fish lives, the mouse sits at x = -5 on the fish's height, keeping the
            // ship level with it, for up to 60 × 20 = 1200 frames.
            if (fish) Mouse(new Vector3(-5, fish.transform.position.y));
            return !fish;
        }, 60 * 20));
        // The kill adds 10 to the endless score and 10 to the run's sum, while the saved currency
        // stays at 100.
        Assert.Equal(10, stats.EndlessScore);
        Assert.Equal(100, GameSaveManager.Instance.Currency);
        Assert.Equal(10, InGameMenu.Instance.currencySumThisRun);
    }

    static EscapeSpawner Escape(bool aimed, float speed)
    {
        // The Rock and Aim prefabs carry EscapeSpawner marked as spawned. The spawner picks
        // between two points at (12, ±2) after a 2 s wait, with obstacle speed 4, step 0.5 and cap
        // 5.
        var rock = Tagged("Rock", "Rock").AddComponent<EscapeSpawner>();
        rock.isSpawned = true;
        var aim = Tagged("Aim", "Aim").AddComponent<EscapeSpawner>();
        aim.isSpawned = aim.aimed = true;
        var s = new GameObject("Spawner").AddComponent<EscapeSpawner>();
        s.isSpawner = true;
        s.aimed = aimed;
        s.aimEffect = aim.gameObject;
        s.playerShip = Scenes.Child("Ship", null, -5, 1);
        s.friendlies.Add(rock.gameObject);
        s.spawnPoints.Add(Scenes.Child("Top", null, 12, 2));
        s.spawnPoints.Add(Scenes.Child("Bottom", null, 12, -2));
        s.initialWait = 2;
        s.spawnSpeed = speed;
        s.fastestSpawnSpeed = 0.5f;
        s.spawnIncreaseSpeed = 0.1f;
        s.SpawnedObjectSpeed = 4;
        s.fastestSpeed = 5;
        s.spawnedIncreaseSpeed = 0.5f;
        return s;
    }

    [Fact]
    public void EscapeSpawnsObstaclesAtRandomPointsEverFasterThatScrollLeftAndGoPastMinus15()
    {
        Escape(false, 1);
        var rocks = new List<(GameObject go, float t, float speed)>();
        while (Time.time < 12)
            foreach (var r in Step("Rock"))
            {
                Assert.Contains(r.transform.position.y, new[] { 2f, -2f });
                rocks.Add((r, Time.time, r.GetComponent<EscapeSpawner>().SpawnedObjectSpeed));
            }
        EverFaster(rocks.Select(r => r.t).ToList(), 3, 0.5f);
        // Rocks come first near 3 s, with gaps shrinking to 0.5 s and speeds 4, 4.5, 5, then held
        // at the cap of 5.
        Assert.Equal(new[] { 4, 4.5f, 5, 5 }, rocks.Take(4).Select(r => r.speed));
        Assert.Equal(2, rocks.Select(r => r.go.transform.position.y).Distinct().Count());
        // The first rock left x = 12 at about 3 s at speed 4. By 12 s it is at 12 − 4 × 9 = −24,
        // past −15, and gone.
        Assert.False(rocks[0].go);
        foreach (var r in rocks.Where(r => r.go))
            Assert.Equal(12 - r.speed * (Time.time - r.t), r.go.transform.position.x, 0.1f);
    }

    [Fact]
    public void AnAimedObstacleMarksTheShipAndComesTwoSecondsLaterAtItsHeight()
    {
        var ship = Escape(true, 9).playerShip.transform;
        Assert.True(Host.StepUntil(() => GameObject.FindWithTag("Aim"), 1200));
        // With spawnSpeed 9, the aim marker appears at 11 s, the 2 s wait plus 9.
        Assert.Equal(11, Time.time, 0.02f);
        ship.position = new Vector3(-5, 3);
        Assert.True(Host.StepUntil(() => GameObject.FindWithTag("Rock"), 1200));
        // The rock follows 2 s later at 13 s, at x = 12 and the ship's new height 3, while the
        // marker sits on the ship.
        Assert.Equal(13, Time.time, 0.02f);
        Assert.Equal(ship.position, GameObject.FindWithTag("Aim").transform.position);
        Assert.Equal(new Vector3(12, 3), GameObject.FindWithTag("Rock").transform.position);
    }

    [Fact]
    public void KilledCarriersFreeGemsThatTheShipCollectsUntilTheLevelIsWonOnce()
    {
        var ship = Level();
        var gems = new List<SimpleMovement>();
        foreach (var x in new[] { 0f, 2f })
        {
            var c = Scenes.Child("Carrier", null, x);
            c.tag = "Enemy";
            Scenes.Body<CircleCollider2D>(c);
            var e = c.AddComponent<Enemy>();
            e.health = 1;
            e.isCarrier = true;
            e.damageSprite = c.AddComponent<SpriteRenderer>();
            e.GemPrefab = Scenes.Child("Gem", c);
            e.GemPrefab.AddComponent<CircleCollider2D>().isTrigger = true;
            gems.Add(e.GemPrefab.AddComponent<SimpleMovement>());
        }
        var g = new GameObject("Gather").AddComponent<GatherMode>();
        g.collectAmount = 2;
        g.playerShip = ship.gameObject;
        g.GemsCollected = Scenes.Label("Gems", null);
        g.MaxToCollect = Scenes.Label("Max", null);
        Grab(ship);
        Host.LogWriter = log;
        Assert.True(Host.StepUntil(() => gems[0].released, 600));
        // Once the first gem is released, the next frame unparents it and moves it left by exactly
        // that frame's deltaTime, one unit per second.
        float x0 = gems[0].transform.position.x;
        Host.Step();
        Assert.Null(gems[0].transform.parent);
        Assert.Equal(x0 - Time.deltaTime, gems[0].transform.position.x, 0.001f);
        Assert.True(Host.StepUntil(() => InGameMenu.Instance.wonButtonRef.activeSelf, 1200));
        Host.Step(300);
        // Both gems are collected, both labels show 2, and the log holds two lines starting "Save
        // at:".
        Assert.Equal(2, ship.GetComponent<ShipStats>().Collected);
        Assert.Equal("2", g.GemsCollected.text);
        Assert.Equal("2", g.MaxToCollect.text);
        Assert.True(ShipMovement.Instance.Won);
        Assert.Equal(2, Lines("Save at:"));
        Assert.Empty(Host.Errors);
    }
}
