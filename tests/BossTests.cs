/*
 * Builds a Boss prefab with stage actions and guns, spawns it through a BossManager beside a
 * ProgressManager slider, then steps game time and checks positions, logged stage changes, bullet
 * counts and effects. Prefab, Act and Gun only configure the prefab, so Spawn has to come last:
 * the boss in play is the Polly(Clone) made during its single step. Fight bundles a two-stage
 * fight whose second key stage waits 99 s, so that fight ends only with the boss's death.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BossTests : GameTest
{
    readonly StringWriter log = new StringWriter();
    Slider bar;
    public BossTests() => Host.LogWriter = log;

    /// <summary>
    /// Searches the whole log written so far; a negative check means only that the text has not
    /// appeared yet.
    /// </summary>
    bool Logged(string s) => log.ToString().Contains(s);
    /// <summary>
    /// Takes an absolute game time, so callers add Time.time for a delay; the StepUntil result is
    /// dropped.
    /// </summary>
    static void At(float t) => Host.StepUntil(() => Time.time >= t, 99999);
    /// <summary>
    /// Gun names each bullet prefab after its gun, so this counts one gun's shots still in the
    /// scene.
    /// </summary>
    static int N(string n) => GameObject.FindGameObjectsWithTag("EnemyBullet").Count(g => g.name == n + "(Clone)");
    static Vector2 V(float x, float y) => new Vector2(x, y);
    static bool Charged() => GameObject.Find("Charge(Clone)");
    static Vector2 Dir(GameObject b) => b.GetComponent<Rigidbody2D>().velocity.normalized;

    /// <summary>
    /// The Sprite child is child 0 of the boss; guns added later follow it, so the first Gun is
    /// child 1.
    /// </summary>
    static Boss Prefab(float health, float y = 50)
    {
        var go = Host.Prefab("Polly");
        go.tag = "Enemy";
        Scenes.Body<BoxCollider2D>(go, 2);
        Scenes.Child("Sprite", go).AddComponent<SpriteRenderer>();
        var b = go.AddComponent<Boss>();
        b.Health = health;
        b.ScreenCoordsToSpawn = V(80, y);
        return b;
    }

    /// <summary>
    /// Pads Stages with empty stages until index stage exists: Act(p, 1) on a fresh prefab creates
    /// stages 0 and 1 and fills only stage 1.
    /// </summary>
    static T Act<T>(Boss b, int stage, bool key = false, bool prot = false) where T : BossAction
    {
        while (b.Stages.Count <= stage) b.Stages.Add(new Boss.Stage());
        var a = b.gameObject.AddComponent<T>();
        a.IsKey = key;
        a.IsProtected = prot;
        b.Stages[stage].Actions.Add(a);
        return a;
    }

    static Gun Gun(Boss b, string name, float rate = 1, bool aim = false, bool tri = false)
    {
        var go = Scenes.Child(name, b.gameObject, -1);
        go.AddComponent<SpriteRenderer>();
        var g = go.AddComponent<Gun>();
        g.ShootRate = rate;
        var bullet = Scenes.EnemyBullet();
        bullet.name = name;
        bullet.layerToDamage = 0;
        foreach (var (f, v) in new (string, object)[] { ("bulletPrefab", bullet.gameObject), ("gunShootPoint", Scenes.Child("Point", go, -0.5f).transform), ("aim", aim), ("isTriShot", tri) })
            Host.SetField(g, f, v);
        return g;
    }

    /// <summary>
    /// One Host.Step lets the manager spawn the boss; the clone, not the prefab, is returned, and
    /// bar is set only here.
    /// </summary>
    Boss Spawn(Boss prefab)
    {
        new GameObject("BossManager").AddComponent<BossManager>().Bosses = new() { new BossEntry { Boss = prefab.gameObject, BossScriptRef = prefab } };
        bar = Scenes.Child("Bar", null).AddComponent<Slider>();
        var pm = bar.gameObject.AddComponent<ProgressManager>();
        pm.isBossLevel = true;
        pm.progressSlider = bar;
        Host.Step();
        return GameObject.Find("Polly(Clone)").GetComponent<Boss>();
    }

    /// <summary>
    /// Stage 1 is a 99 s key wait, so the fight stays in stage 2 of 2 until the boss dies.
    /// </summary>
    Boss Fight(ShipAttacking ship, float health)
    {
        Host.RegisterResource("PetesDeath", Scenes.Effect("PetesDeath"));
        var p = Prefab(health);
        var m = Act<MovementAction>(p, 0, key: true);
        m.Speed = 4;
        m.Maneuvers = new() { V(60, 50), V(75, 50) };
        Act<WaitAction>(p, 1, key: true).TimeToWait = 99;
        var boss = Spawn(p);
        Assert.Equal(5.33f, boss.transform.position.x, 2);
        Grab(ship);
        return boss;
    }

    [Fact]
    public void TheBossSpawnsAtItsSpotMovesFlashesShowsItsLossAndItsDeathWins()
    {
        var ship = Level();
        var boss = Fight(ship, 10);
        // Stage 2 is already logged and the boss stands at x 4.44, so both maneuvers finished
        // before Fight returned.
        Assert.Equal(4.44f, boss.transform.position.x, 0.02f);
        Assert.True(Logged("Stage: 2/2"));
        var sprite = boss.transform.GetChild(0).GetComponent<SpriteRenderer>();
        Assert.True(Host.StepUntil(() => sprite.color != Color.white, 300));
        Assert.Equal(new Color32(244, 66, 83, 255), (Color32)sprite.color);
        // The bar shows health lost as a percent of the starting 10: at Health 9 it reads 100 - 90
        // = 10.
        Assert.Equal(100 - boss.Health * 10, bar.value, 3);
        Assert.True(Host.StepUntil(() => sprite.color == Color.white, 7));
        // A destroyed boss compares equal to null, so this waits up to 600 steps for the kill;
        // PetesDeath must then sit at the boss's last x.
        Assert.True(Host.StepUntil(() => !boss, 600));
        Assert.True(ship.GetComponent<ShipMovement>().Won);
        Assert.Equal(4.44f, GameObject.Find("PetesDeath(Clone)").transform.position.x, 0.02f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AStageEndsOnKeyReportsNotAProtectedOneThenStopsUnprotectedActions()
    {
        Level();
        var p = Prefab(1e6f);
        Act<WaitAction>(p, 0, key: true).TimeToWait = 2;
        Act<WaitAction>(p, 0, prot: true).TimeToWait = 0.5f;
        Act<WaitAction>(p, 0).TimeToWait = 1;
        Act<ShootAction>(p, 0).EquippedGuns.Add(Gun(p, "A", 4));
        var m = Act<MovementAction>(p, 0, prot: true);
        m.Repeat = true;
        m.Speed = 4;
        m.Maneuvers = new() { V(60, 50), V(80, 50) };
        var minion = Scenes.Effect("Minion", 1);
        var spawner = Act<SpawnerAction>(p, 1, key: true);
        spawner.SpawnList = new() {
            new() { ObjectToSpawn = minion, TimesToSpawn = 2, DelayBetweenSpawn = 0.5f },
            new() { ObjectToSpawn = minion, DelayBetweenSpawn = 1 } };
        // Stage 2 reuses the very spawner component of stage 1, added without Act.
        p.Stages.Add(new Boss.Stage { Actions = { spawner } });
        var boss = Spawn(p);
        // The 0.5 s and 1 s waits end first, yet the stage changes only after the 2 s key wait.
        At(1.5f);
        Assert.False(Logged("Stage: 2/3"));
        At(2.3f);
        Assert.True(Logged("Stage: 2/3"));
        // Over the next second gun A adds no shots because its unprotected action stopped, while
        // the protected repeating movement keeps changing x.
        int shots = N("A");
        float x = boss.transform.position.x;
        At(3.3f);
        Assert.Equal(shots, N("A"));
        Assert.NotEqual(x, boss.transform.position.x, 1);
        At(4.6f);
        Assert.NotNull(GameObject.Find("Minion(Clone)"));
        Assert.False(Logged("finished playing"));
        At(5.5f);
        Assert.True(Logged("Stage: 3/3"));
        // The same spawner runs again and counts its new deaths from zero.
        At(8.8f);
        Assert.True(Logged("finished playing"));
    }

    [Fact]
    public void ShootActionsFireAimedAndTriGunsTogetherOrInTurn()
    {
        var ship = Level();
        var p = Prefab(1e6f, 80);
        Gun a = Gun(p, "A", 2, aim: true), t = Gun(p, "T", tri: true);
        Act<WaitAction>(p, 0, key: true).TimeToWait = 1.7f;
        Act<ShootAction>(p, 0).EquippedGuns = new() { a, t };
        Act<WaitAction>(p, 1, key: true).TimeToWait = 99;
        var alt = Act<ShootAction>(p, 1);
        alt.AlternateGuns = true;
        alt.AlternateTime = 0.8f;
        alt.EquippedGuns = new() { a, t };
        var boss = Spawn(p);
        // One extra step so the first volley exists: one aimed A bullet and three T bullets.
        Host.Step();
        var bullets = GameObject.FindGameObjectsWithTag("EnemyBullet");
        var aimed = Dir(bullets.Single(b => b.name == "A(Clone)"));
        // Child 1 is gun A, so its bullet must fly from that gun toward the ship; Vector2 ==
        // allows a tiny tolerance.
        Assert.True(aimed == ((Vector2)(ship.transform.position - boss.transform.GetChild(1).position)).normalized);
        var spread = bullets.Where(b => b.name == "T(Clone)").Select(b => Mathf.Round(Dir(b).y * 100));
        Assert.Equal(new[] { -26f, 0, 26 }, spread.OrderBy(f => f));
        At(1.6f);
        // The counts fit a shot at spawn and then one every 1/ShootRate s: A at 0, 0.5, 1 and 1.5
        // s, and T volleys of three at 0 and 1 s.
        Assert.Equal((4, 6), (N("A"), N("T")));
        Assert.True(Host.StepUntil(() => Logged("Stage: 2/2"), 60));
        // With 0.8 s turns counted from the stage 2 start s, A fires alone first (4 to 6), then T
        // alone (6 to 9).
        float s = Time.time;
        At(s + 0.7f);
        Assert.Equal((6, 6), (N("A"), N("T")));
        At(s + 1.5f);
        Assert.Equal((6, 9), (N("A"), N("T")));
    }

    [Fact]
    public void TimeStopSlowsTheShip2sScrapBarrageFiresGrowingVolleysHoldingTheGuns()
    {
        Host.Reset(folder, "Scene", 148); // the barrage waits 5 s, then 9 s
        var ship = Level();
        Grab(ship);
        var p = Prefab(1e6f);
        Act<WaitAction>(p, 0, key: true).TimeToWait = 99;
        // Time stop cuts ship speed and player bullet speed by the same factor: 200 of 1000 and
        // 1.4 of 7, both a fifth.
        Act<TimeStopAction>(p, 0);
        Act<ShootAction>(p, 0).EquippedGuns.Add(Gun(p, "A", 2));
        var sb = Act<ScrapBarrageAction>(p, 0);
        var scrap = Gun(p, "S");
        scrap.ChargeUp = Host.Prefab("ChargeUp");
        Scenes.Child("Sparks", scrap.ChargeUp).AddComponent<ParticleSystem>();
        Host.SetField(sb, "scrapGun", scrap);
        Host.SetField(sb, "bigBulletGun", Gun(p, "Big"));
        Host.SetField(sb, "chargeParticle", Scenes.Effect("Charge", 1));
        Spawn(p);
        float t0 = Time.time;
        var sm = ship.GetComponent<ShipMovement>();
        float Speed() => GameObject.FindGameObjectsWithTag("Bullet").Last().GetComponent<BulletScript>().bulletSpeed;
        At(t0 + 1.5f);
        Assert.Equal((200f, 1.4f), (sm.speed, Mathf.Round(Speed() * 10) / 10));
        At(t0 + 2.2f);
        Assert.Equal((1000f, 7f), (sm.speed, Speed()));
        // c marks the moment the barrage's Charge effect appears; the checks that follow are timed
        // from it.
        Assert.True(Host.StepUntil(Charged, 300));
        float c = Time.time;
        var big = GameObject.Find("Big").transform;
        At(c + 1.2f);
        int held = N("A");
        At(c + 3);
        var sparks = GameObject.Find("Sparks").GetComponent<ParticleSystem>();
        // Sparks emit during the charge while no scrap bullets are out; by c + 3.2 six are out and
        // emission is off.
        Assert.Equal((0, true), (N("S"), sparks.emission.enabled));
        At(c + 3.2f);
        Assert.Equal((6, false), (N("S"), sparks.emission.enabled));
        At(c + 4);
        // Gun A stays held until after c + 4 and fires again by c + 4.5.
        Assert.Equal(held, N("A"));
        At(c + 4.5f);
        Assert.True(N("A") > held);
        // The Big gun object, found by plain name, is lowered to local y -3 before its one shot by
        // c + 6.2, and is back at 0 by c + 9.2.
        Assert.Equal((-3, 0), (Mathf.Round(big.localPosition.y), N("Big")));
        At(c + 6.2f);
        Assert.Equal(1, N("Big"));
        At(c + 9.2f);
        Assert.Equal(0, big.localPosition.y, 0.01f);
        Assert.True(Host.StepUntil(Charged, 120));
        At(Time.time + 4.3f);
        Assert.Equal(18, N("S"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PollyLazerFiresOnItsIntervalAfterReadyChargeUpEffectAfterItsStart()
    {
        var polly = new GameObject("Polly");
        var l = polly.AddComponent<PollyLazer>();
        l.lazer = Host.Prefab("Lazer");
        l.charging = Host.Prefab("Charging");
        l.spawnPoint = Scenes.Child("Beak", polly, -1, 0.5f);
        l.intervals = 3;
        l.readyTime = 2;
        var e = polly.AddComponent<ChargeUpEffect>();
        e.Effect = Host.Prefab("Glow");
        e.spawnPoint = l.spawnPoint;
        e.startTime = 1.5f;
        // Counts only direct children of polly, so the charge and laser clones must be parented to
        // it.
        int Count(string n) => polly.transform.Cast<Transform>().Count(t => t.name == n + "(Clone)");
        // The glow appears between 1.4 and 1.6 s, around startTime 1.5, at the beak's world
        // position.
        At(1.4f);
        Assert.Null(GameObject.Find("Glow(Clone)"));
        At(1.6f);
        var beak = l.spawnPoint.transform.position;
        Assert.True(GameObject.Find("Glow(Clone)").transform.position == beak);
        At(4.9f);
        Assert.Equal(0, Count("Charging"));
        // The first charge comes between 4.9 and 5.2 s, the laser by 7.2 s at the beak, and a
        // second charge by 8.3 s.
        At(5.2f);
        Assert.Equal((1, 0), (Count("Charging"), Count("Lazer")));
        At(7.2f);
        Assert.Equal(1, Count("Lazer"));
        Assert.True(GameObject.Find("Lazer(Clone)").transform.position == beak);
        At(8.3f);
        Assert.Equal(2, Count("Charging"));
    }

    [Fact]
    public void InStage3PollyTheWinClearsEnemiesStopsWavesAndFadesIntoTheCredits()
    {
        Host.Reset(folder, "Stage3_Boss_Polly");
        var ship = Level();
        // The chained assignment installs the effect on the ship and also keeps it here; the Fx
        // tag lets its copies be found by tag.
        var fx = ship.GetComponent<ShipMovement>().DeathSmall3 = Scenes.Effect("DeathSmall3");
        fx.tag = "Fx";
        var waves = new GameObject("WaveManager");
        var music = new GameObject("BG_Music").AddComponent<AudioSource>();
        var credits = new GameObject("CreditsMusic").AddComponent<AudioSource>();
        var boss = Fight(ship, 3);
        // Made after Fight, so this enemy is in play when the win has to clear it.
        var crow = new GameObject("Crow") { tag = "Enemy" };
        crow.transform.position = new Vector3(2, 3);
        Assert.True(Host.StepUntil(() => !boss, 600));
        Assert.False(crow);
        var deaths = GameObject.FindGameObjectsWithTag("Fx");
        Assert.Equal(2, deaths.Length);
        Assert.Contains(deaths, d => d.transform.position == new Vector3(2, 3));
        // The win deactivates the WaveManager; 2.5 s later the level music is silent and the
        // credits music plays.
        Assert.False(waves.activeSelf);
        Host.StepSeconds(2.5f);
        Assert.Equal((0f, true), (music.volume, credits.isPlaying));
        Assert.Empty(Host.Errors);
    }
}
