/*
 * FoeTest builds enemy, bullet and buff-zone prefabs and places an enemy by running a one-wave
 * WaveManager whose spawn range is a single point. EnemyTests starts with a level ship and its
 * baseline health. It then checks each enemy kind's movement and shots, what a kill leaves, which
 * layers enemy bullets hurt, how hard they shake the camera, and that objects leaving the play
 * area are destroyed. Foe and Bullet both set damage 5, so Hurt checks for exactly one hit.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Enemies, bullets and buff zones from prefabs, placed as spawners and scenes do.</summary>
public abstract class FoeTest : GameTest
{
    /// <summary>
    /// Set by every Spawn call, so after several spawns it refers to the last WaveManager.
    /// </summary>
    protected WaveManager waves;

    /// <summary>
    /// enemyType is the prefab name, the key later used to read EnemiesOnScreen.
    /// </summary>
    protected static T Foe<T>(string type, float health = 3, float speed = 2) where T : Enemy
    {
        var p = Host.Prefab(type);
        p.tag = "Enemy";
        p.layer = Scenes.EnemyLayer;
        var e = p.AddComponent<T>();
        e.damageSprite = p.AddComponent<SpriteRenderer>();
        Scenes.Body<CircleCollider2D>(p);
        e.enemyType = type;
        e.health = health;
        e.speed = speed;
        e.damage = 5;
        return e;
    }

    /// <summary>
    /// The trigger collider and a mask holding only the player bit make this bullet hurt only the
    /// ship.
    /// </summary>
    protected static T Bullet<T>(string name, float speed) where T : EnemyBulletRegular
    {
        var p = Host.Prefab(name);
        p.tag = "EnemyBullet";
        Scenes.Body<BoxCollider2D>(p, .3f, true);
        var b = p.AddComponent<T>();
        b.damage = 5;
        b.defaultSpeed = speed;
        b.layerToDamage = 1 << Scenes.PlayerLayer;
        return b;
    }

    /// <summary>A zone giving +1 damage and +1 health for the given time (0: while inside).</summary>
    protected static GameObject Zone(float time = 0)
    {
        var buff = Host.Prefab("Buff").AddComponent<BuffEnemyDamgeAndHP>();
        buff.buffLastTime = time;
        var z = Host.Prefab("Zone");
        var box = z.AddComponent<BoxCollider2D>();
        box.size = new Vector2(2, 4);
        box.isTrigger = true;
        z.AddComponent<TriggerAddBuff>().buffPref = buff.gameObject;
        return z;
    }

    /// <summary>The enemy as a wave spawns it at a point.</summary>
    protected T Spawn<T>(T prefab, float x = 8, float y = 0) where T : Enemy
    {
        waves = new GameObject("WaveManager").AddComponent<WaveManager>();
        var s = waves.gameObject.AddComponent<SpawnMethodUniformRandom>();
        s.enemyPref = prefab.gameObject;
        s.spawnNumber = 1;
        s.spawnRangeBottomLeft = s.spawnRangeUpRight = new Vector2(x, y);
        waves.waves.Add(new WaveManager.Wave { waveLength = 999, spawnMethods = { s } });
        Host.Step();
        return waves.EnemiesOnScreen[prefab.enemyType][0].GetComponent<T>();
    }

    /// <summary>
    /// The shot drops from a child one unit below the balloon; shootInterval 99 keeps it to one
    /// shot within a test, fired after pause.
    /// </summary>
    protected BombardierBalloon Bomber(EnemyBulletRegular shot, float x, float y, float minY, float speed, float pause = 1)
    {
        var b = Foe<BombardierBalloon>("Balloon", 3, speed);
        b.bulletPref = shot;
        b.spawnPoint = Scenes.Child("Drop", b.gameObject, 0, -1);
        b.minYPosition = minY;
        b.pauseTimeBeforeShoot = pause;
        b.shootInterval = 99;
        return Spawn(b, x, y);
    }

    protected static void Until(System.Func<bool> done) => Assert.True(Host.StepUntil(done, 9999));
    /// <summary>Steps the given seconds of game time, slowed or not.</summary>
    protected static void Run(float s)
    {
        var end = Time.time + s;
        Until(() => Time.time >= end);
    }
    protected static Rigidbody2D[] Shots(string name = "EnemyBullet") => GameObject.FindGameObjectsWithTag("EnemyBullet")
        .Where(g => g.name == name + "(Clone)").Select(g => g.GetComponent<Rigidbody2D>()).ToArray();
    protected static GameObject Find(string name) => GameObject.Find(name + "(Clone)");
}

public class EnemyTests : FoeTest
{
    readonly ShipAttacking ship;
    readonly ShipStats stats;
    readonly float hp;

    /// <summary>
    /// One step after Level, hp records the baseline health that Hurt and later checks compare
    /// against.
    /// </summary>
    public EnemyTests()
    {
        stats = (ship = Level()).GetComponent<ShipStats>();
        Host.Step();
        hp = stats.health;
    }

    void Hurt() => Assert.Equal(hp - 5, stats.health);

    [Fact]
    public void AShotDownCarrierFlashesLeavesItsEffectPaysItsWorthDropsAPickupAndFreesItsGem()
    {
        var f = Scenes.FlyingFish();
        f.rateOfSpawningHealthpickup = 1;
        f.isCarrier = true;
        (f.GemPrefab = Scenes.Child("Gem", f.gameObject)).AddComponent<SimpleMovement>();
        var fx = f.deathEffect.GetComponent<DeathAfterTime>();
        fx.explode = true;
        fx.Explosion = Scenes.Effect("Smoke", 9);
        Scenes.Child("Text", Scenes.Child("Label", f.CurrencyEffect = Host.Prefab("Worth"))).AddComponent<TextMesh>();
        var e = Spawn(f, 6);
        Grab(ship);
        // Each step aims the mouse from x -5 at the enemy's height while it lives; the predicate
        // is done once health falls below h.
        System.Func<bool> Hit(float h) => () =>
        {
            if (e) Mouse(new Vector3(-5, e.transform.position.y));
            return e.health < h;
        };
        Until(Hit(3));
        // A hit tints the damage sprite red, and 0.1 s later it is white again.
        Assert.Equal(Color.red, e.damageSprite.color);
        Run(.1f);
        Assert.Equal(Color.white, e.damageSprite.color);
        // Two shots reach it in the same physics step.
        var shot = Scenes.PlayerBullet();
        shot.GetComponent<BulletScript>().damage = 9;
        for (int i = 0; i < 2; i++) Object.Instantiate(shot, e.transform.position, Quaternion.identity);
        Host.Step(2);
        Assert.False(e);
        // Two 9-damage shots land together, yet the worth text and the currency show one payout of
        // 10, a pickup drops and the fish leaves the wave list.
        Assert.Equal("+10", Find("Worth").GetComponentInChildren<TextMesh>().text);
        Assert.Equal(10, InGameMenu.Instance.currencySumThisRun);
        Assert.True(Find("HealthPickup"));
        Assert.Empty(waves.EnemiesOnScreen["FlyingFish"]);
        var gem = GameObject.Find("Gem").transform;
        var x = gem.position.x;
        Assert.True(Find("Explosion"));
        // Within 0.6 s the gem is unparented and moving left, and the Explosion has given way to
        // the Smoke set on DeathAfterTime.
        Run(.6f);
        Assert.Null(gem.parent);
        Assert.True(gem.position.x < x);
        Assert.False(Find("Explosion"));
        Assert.True(Find("Smoke"));
        Assert.Empty(Host.Errors);
    }

    [Theory, InlineData("Anchor"), InlineData("Balloon"), InlineData("Cage"), InlineData("Kamakaze"), InlineData("Crow"), InlineData("Flak")]
    [InlineData("Fish"), InlineData("Jet1"), InlineData("Jet3"), InlineData("Monkey"), InlineData("Parakeet"), InlineData("Sniper")]
    public void EachKindMovesAndShootsInItsPattern(string kind)
    {
        new Dictionary<string, System.Action>
        {
            ["Anchor"] = Anchor, ["Balloon"] = Balloon, ["Cage"] = Cage, ["Kamakaze"] = Kamakaze, ["Crow"] = Crow, ["Flak"] = Flak,
            ["Fish"] = Fish, ["Jet1"] = () => Jet(1), ["Jet3"] = () => Jet(3), ["Monkey"] = Monkey, ["Parakeet"] = Parakeet, ["Sniper"] = Sniper,
        }[kind]();
        Assert.Empty(Host.Errors);
    }

    void Anchor()
    {
        var a = Foe<ArtilleryAnchor>("Anchor", 3, 2);
        a.bulletPref = Scenes.EnemyBullet();
        // Three cannon children at heights 0, 0.3 and 0.6; with anchorNum 2 only the first two
        // stay active.
        a.cannons = new[] { 0, 1, 2 }.Select(i => Scenes.Child("Cannon", a.gameObject, -.5f, i * .3f).transform).ToArray();
        a.anchorNum = 2;
        a.xRange = new Vector2(4, 6);
        a.StartYPosition = 2;
        a.minYPosition = -2;
        a.shootingDirection = Vector2.left;
        var e = Spawn(a);
        Host.Step();
        var x = e.transform.position.x;
        Assert.InRange(x, 4, 6);
        Assert.Equal(new[] { true, true, false }, e.cannons.Select(c => c.gameObject.activeSelf));
        Run(3);
        Assert.Equal(-2, e.transform.position.y);
        Assert.Equal(2, Shots().Length);
        // Each active cannon fires once; at x = 5 the expected velocity is (-(5 + 5) / 2, 0) =
        // (-5, 0).
        Assert.All(Shots(), s => Assert.Equal(new Vector2(-(x + 5) / 2, 0), s.velocity));
    }

    void Balloon()
    {
        // At speed 1 the balloon sinks from y 4 to minY 2 in about 2 s, then moves about 1 unit
        // left in the next second, and its one shot falls straight down at speed 6.
        var e = Bomber(Scenes.EnemyBullet(), 4, 4, 2, 1);
        Run(2.05f);
        Assert.Equal(2, e.transform.position.y);
        Run(1);
        Assert.InRange(e.transform.position.x, 2.9f, 3.1f);
        Assert.Equal(new Vector2(0, -6), Shots().Single().velocity);
    }

    void Cage()
    {
        var c = Foe<BirdCage>("Cage", 9, 4);
        c.EnemyToSpawn = Foe<Kamakaze>("Kamakaze", 1, 3).gameObject;
        c.spawnSpeed = 1;
        c.spawnPosition = Scenes.Child("Door", c.gameObject, -1);
        var e = Spawn(c, 9);
        // The cage reaches x 40/9 by the time a kamikaze is out, and the kamikaze is attacking
        // within two steps.
        Until(() => Find("Kamakaze"));
        Assert.Equal(40 / 9f, e.transform.position.x, 3);
        var k = Find("Kamakaze").GetComponent<Kamakaze>();
        Host.Step(2);
        Assert.True(k.attack);
    }

    void Kamakaze()
    {
        // The kamikaze holds at x 40/9 without attacking at 2.5 s, then is destroyed and the ship
        // takes one hit.
        var e = Spawn(Foe<Kamakaze>("Kamakaze", 1, 4));
        Run(2.5f);
        Assert.Equal(40 / 9f, e.transform.position.x, 3);
        Assert.False(e.attack);
        Until(() => !e);
        Hurt();
    }

    void Crow()
    {
        var u = Foe<CorsairCrowUnit>("Unit", 1, 0);
        u.bulletPref = Scenes.EnemyBullet();
        u.rigidBodyRef = u.GetComponent<Rigidbody2D>();
        var c = Foe<CorsairCrow>("Crow", 1, 4);
        c.corsairCrowUnitPref = u.gameObject;
        // Three pattern spots at y -1, 1 and 3; the test expects two units pausing near
        // firstPauseX 4, one shot from each, and later the crow gone from the wave list.
        c.patternPosition = new[] { -1, 1, 3 }.Select(y => Scenes.Child("Spot", c.gameObject, 0, y).transform).ToArray();
        c.firstPauseX = 4;
        c.secMoveDistance = 1;
        c.chargeAccelerate = 20;
        c.minSpawnNumber = 2;
        Scenes.BackCollider();
        var e = Spawn(c);
        Run(1.5f);
        var units = e.GetComponentsInChildren<CorsairCrowUnit>();
        Assert.Equal(2, units.Length);
        Assert.All(units, n => Assert.InRange(n.transform.position.x, 3.9f, 4.1f));
        Run(1);
        Assert.Equal(2, Shots().Length);
        Until(() => !e);
        Assert.Empty(waves.EnemiesOnScreen["Crow"]);
    }

    void Flak()
    {
        var fc = Foe<FlakCannon>("Flak", 1, 1);
        (fc.bulletPref = Scenes.EnemyBullet()).name = "Ring";
        fc.Explosion = Scenes.Effect("Burst");
        var f = Foe<FlakCannonFlunky>("Flunky", 99, 4);
        f.bulletPref = fc;
        f.bulletVulcan = Scenes.EnemyBullet();
        f.VulcanBulletSpeed = 1;
        f.shootIntiialDelay = 5;
        f.shootInvervalRange = Vector2.one * 9;
        f.stayPosition = new Vector2(4, 2);
        f.bigCannonAnim = f.gameObject.AddComponent<Animator>();
        f.bulletSpawnPos = Scenes.Child("Big", f.gameObject, -1);
        f.bulletSpawnPosVulcan = Scenes.Child("Mini", f.MiniCannonPivot = Scenes.Child("Pivot", f.gameObject), 1);
        // The flunky flies from (8, 2) to its stay position (4, 2), where its mini-cannon pivot
        // points along (-9, -2).
        var e = Spawn(f, 8, 2);
        Run(1.1f);
        Assert.True(new Vector3(4, 2) == e.transform.position);
        Assert.True(new Vector3(-9, -2).normalized == e.MiniCannonPivot.transform.right);
        Grab(ship);
        Mouse(new Vector3(-5, 2));
        // With the mouse at (-5, 2) the big shot bursts; 0.2 s later there are 16 ring bullets
        // with 8 distinct rounded velocities, and the animator has the fire trigger.
        Until(() => Find("Burst"));
        Run(.2f);
        var ring = Shots("Ring").Select(r => (Mathf.RoundToInt(r.velocity.x), Mathf.RoundToInt(r.velocity.y)));
        Assert.Equal(16, ring.Count());
        Assert.Equal(8, ring.Distinct().Count());
        Assert.Contains("fire", e.bigCannonAnim.firedTriggers);
    }

    void Fish()
    {
        var f = Scenes.FlyingFish();
        f.timeOnScreen = 3;
        var e = Spawn(f, 6);
        Run(2);
        var p = e.transform.position;
        // At 2 s the fish circles at radius 2 around circlingCenter and has fired one shot left at
        // speed 6; after timeOnScreen 3 it heads left faster than 5.
        Assert.Equal(2, ((Vector2)p - e.circlingCenter).magnitude, 2);
        Assert.Equal(Vector2.left * 6, Shots().Single().velocity);
        Run(.4f);
        Assert.True(p != e.transform.position);
        Run(2);
        Assert.True(e.GetComponent<Rigidbody2D>().velocity.x < -5);
    }

    void Jet(int n)
    {
        var j = Scenes.Jetpack();
        j.bulletNumPerShoot = n;
        var e = Spawn(j);
        // The first volley comes while the jet holds stayingXPosition: three shots with y
        // velocities -2, 0 and 2, or one with y velocity 4. A second volley follows within 1.05 s,
        // and 1.1 s later the jet leaves left.
        Until(() => Shots().Any());
        Assert.Equal(e.stayingXPosition, e.transform.position.x);
        Assert.Equal(n == 3 ? new[] { -2f, 0, 2 } : new[] { 4f }, Shots().Select(s => Mathf.Round(s.velocity.y)).OrderBy(y => y));
        Assert.All(Shots(), s => Assert.True(s.velocity.x < -4));
        Assert.Contains("shoot", e.mySprite.GetComponent<Animator>().firedTriggers);
        Run(1.05f);
        Assert.Equal(2 * n, Shots().Length);
        Run(1.1f);
        Assert.True(e.transform.position.x < e.stayingXPosition && e.speed > 1);
    }

    void Monkey()
    {
        var m = Foe<MechanizedMissileMonkey>("Monkey", 3, 2);
        var b = Bullet<EnemyBulletGuided>("Missile", 3);
        b.maxAngularSpeed = 90;
        m.bulletPref = b;
        m.waypoints = new[] { new Vector2(0, 2), new Vector2(1, 2) };
        m.monkey1 = Scenes.Blank();
        m.monkey2 = Scenes.Blank();
        var sprite = Spawn(m, 7, 2).GetComponent<SpriteRenderer>();
        // While its one guided missile is out the monkey shows monkey2 and fires no other; later
        // it shows monkey1, and once that missile is gone with the ship hit, a new one is fired.
        Run(1.2f);
        var first = Shots("Missile").Single();
        Assert.Same(m.monkey2, sprite.sprite);
        Run(3);
        Assert.Same(first, Shots("Missile").Single());
        Assert.Same(m.monkey1, sprite.sprite);
        Until(() => !first);
        Hurt();
        Until(() => Shots("Missile").Any());
    }

    void Parakeet()
    {
        var p = Foe<ParakeetElite>("Parakeet", 3, 2);
        p.damageSprite = null;
        p.buffPref = Zone();
        p.randomMoveXRange = new Vector2(-1, 1);
        var e = Spawn(p, 7, 1);
        var xs = new HashSet<float>();
        // Each step records x to one decimal and checks that y stays 1; by 6 s the elite must have
        // visited more than two x values, all within 5.9 to 8.1 around its spawn x of 7.
        Until(() =>
        {
            xs.Add(Mathf.Round(e.transform.position.x * 10));
            Assert.Equal(1, e.transform.position.y, 3);
            return Time.time > 6;
        });
        Assert.True(xs.Count > 2);
        Assert.All(xs, x => Assert.InRange(x, 59, 81));
        // The elite drops its buff zone, and one step after the elite is shot down the zone is
        // gone.
        Assert.True(Find("Zone"));
        Grab(ship);
        Mouse(new Vector3(-5, 1));
        Until(() => !e);
        Host.Step();
        Assert.Null(Find("Zone"));
    }

    void Sniper()
    {
        var s = Foe<SandpiperSniper>("Sniper", 3, 4);
        var gun = Scenes.Child("Gun", s.gameObject);
        gun.AddComponent<LineRenderer>();
        s.BulletSpawnPoint = Scenes.Child("Muzzle", gun, .5f).transform;
        var d = Bullet<EnemyBulletRegular>("Dart", 10);
        d.isSniperBullet = d.dontDestroyOnHit = true;
        s.bulletPref = d.gameObject;
        var e = Spawn(s, 8, 2);
        var line = e.GetComponentInChildren<LineRenderer>();
        // The sniper flies to about x 3 with its aim line shown and hides the line when it fires;
        // the dart then hits the ship.
        Run(1.6f);
        Assert.InRange(e.transform.position.x, 2.8f, 3.2f);
        Assert.True(line.enabled);
        Until(() => Shots("Dart").Any());
        var dart = Shots("Dart")[0].transform;
        Assert.False(line.enabled);
        Until(() => stats.health < hp);
        // With dontDestroyOnHit the dart stays where it hit while the line returns, and it is gone
        // about 1.6 s after the hit.
        var at = dart.position;
        Run(.3f);
        Assert.True(line.enabled);
        Run(1.1f);
        Assert.Equal(at, dart.position);
        Hurt();
        Run(.2f);
        Assert.False(dart);
        // The ship below and right of the gun: the gun turns the short way and still hits it.
        Grab(ship);
        Mouse(new Vector3(4, -2));
        var h = stats.health;
        Run(2.5f);
        Assert.True(stats.health < h);
    }

    [Fact]
    public void EnemyBulletsHurtOnlyOnTheirLayersShakeTheCameraByMagnitudeAndExplode()
    {
        var cam = Camera.main.transform;
        var peaks = new float[5];
        for (int i = 0; i < 5; i++)
        {
            var s = Scenes.EnemyBullet();
            s.ShakeMagnitude = i % 4;
            s.explodeOnDestroy = i > 2;
            s.explosion = Scenes.Effect(i == 3 ? "Boom" : "Dud", 99);
            if (i == 4) s.layerToDamage = 1 << Scenes.EnemyLayer;
            // Five speed-0 balloons hold at (-5, 3) and fire once after 1, 3, 5, 7 and 9 s;
            // ShakeMagnitude i % 4 gives 0, 1, 2, 3, 0, and only shots 3 and 4 explode on destroy.
            Bomber(s, -5, 3, 3, 0, 1 + 2 * i);
        }
        // Each window ends 2 s after its shot fires and records the camera's largest offset from
        // its rest at (0, 0, -10); Until runs inside the iteration, so the lambda reads the
        // current i.
        for (int i = 0; i < 5; i++)
            Until(() =>
            {
                peaks[i] = Mathf.Max(peaks[i], (cam.position - new Vector3(0, 0, -10)).magnitude);
                return Time.time > 3 + 2 * i;
            });
        // Shots 0 to 3 hit for 4 × 5 = 20; shot 4 damages only the enemy layer, so it neither
        // hurts nor shakes and falls below y -1, and no Dud explosion appears.
        Assert.Equal(hp - 20, stats.health);
        Assert.Equal(0, peaks[0]);
        Assert.True(0 < peaks[1] && peaks[1] < peaks[2] && peaks[2] < peaks[3]);
        Assert.Equal(0, peaks[4]);
        Assert.True(Find("Boom"));
        Assert.False(Find("Dud"));
        Assert.True(Shots().Single().transform.position.y < -1);
    }

    [Fact]
    public void RangeCheckAndTheBackColliderRemoveWhatLeavesThePlayArea()
    {
        Scenes.BackCollider();
        var f = Scenes.FlyingFish();
        f.timeOnScreen = 1;
        f.gameObject.AddComponent<RangeCheckDestroy>().validRangeLowerLeft = new Vector2(-10, -15);
        var e = Spawn(f, 6);
        var gone = 0;
        e.GetComponent<RangeCheckDestroy>().onDestroyed.AddListener(() => gone++);
        var shots = new List<Rigidbody2D>();
        // Gathers every shot seen until the fish is gone and 7 s have passed; the
        // RangeCheckDestroy event must have fired once, and each gathered shot must compare equal
        // to null.
        Until(() =>
        {
            shots.AddRange(Shots());
            return !e && Time.time > 7;
        });
        Assert.Equal(1, gone);
        Assert.Empty(waves.EnemiesOnScreen["FlyingFish"]);
        Assert.NotEmpty(shots);
        Assert.All(shots, s => Assert.False(s));
    }
}
