using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Enemies, bullets and buff zones from prefabs, placed as spawners and scenes do.</summary>
public abstract class FoeTest : GameTest
{
    protected WaveManager waves;

    protected static T Foe<T>(string type, float health = 3, float speed = 2) where T : Enemy
    {
        var p = Host.Prefab(type);
        p.tag = "Enemy";
        p.layer = Scenes.EnemyLayer;
        var sprite = p.AddComponent<SpriteRenderer>();
        Scenes.Body<CircleCollider2D>(p);
        var e = p.AddComponent<T>();
        e.enemyType = type;
        e.Worth = 5;
        e.health = health;
        e.speed = speed;
        e.damage = 5;
        e.rateOfSpawningHealthpickup = 5;
        e.damageSprite = sprite;
        e.damageColor = Color.red;
        e.deathEffect = Scenes.Effect("Explosion");
        return e;
    }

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

    /// <summary>A zone giving +2 damage and +3 health, lasting the given time (0: while inside).</summary>
    protected static GameObject Zone(float time = 0)
    {
        var buff = Host.Prefab("Buff").AddComponent<BuffEnemyDamgeAndHP>();
        buff.damageToIncrease = 2;
        buff.healthToIncrease = 3;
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
        return waves.MaxEnemies[prefab.enemyType][0].GetComponent<T>();
    }

    protected BombardierBalloon Bomber(EnemyBulletRegular shot, float x, float y, float minY, float speed, float pause = 1)
    {
        var b = Foe<BombardierBalloon>("Balloon", 3, speed);
        b.bulletPref = shot;
        b.spawnPoint = Scenes.Child("Drop", b.gameObject, 0, -1);
        b.minYPosition = minY;
        b.moveToYSpeed = 2;
        b.pauseTimeBeforeShoot = pause;
        b.shootInterval = 99;
        return Spawn(b, x, y);
    }

    protected static bool Until(System.Func<bool> done) => Host.StepUntil(done, 9999);
    /// <summary>Steps the given seconds of game time, slowed or not.</summary>
    protected static void Run(float s)
    {
        var end = Time.time + s;
        Until(() => Time.time >= end);
    }
    protected static GameObject[] Shots(string name = "EnemyBullet") =>
        GameObject.FindGameObjectsWithTag("EnemyBullet").Where(g => g.name == name + "(Clone)").ToArray();
    protected static Vector2 V(Component c) => c.GetComponent<Rigidbody2D>().velocity;
    protected static Vector2 V(GameObject g) => V(g.transform);
}

public class EnemyTests : FoeTest
{
    [Fact]
    public void AShotDownCarrierFlashesLeavesItsEffectPaysItsWorthDropsAPickupAndFreesItsGem()
    {
        var ship = Level();
        var f = Scenes.FlyingFish();
        f.rateOfSpawningHealthpickup = 1;
        f.isCarrier = true;
        (f.GemPrefab = Scenes.Child("Gem", f.gameObject)).AddComponent<SimpleMovement>();
        var fx = f.deathEffect.GetComponent<DeathAfterTime>();
        fx.explode = true;
        fx.Explosion = Scenes.Effect("Smoke", 9);
        Scenes.Child("Text", Scenes.Child("Label", f.CurrencyEffect = Host.Prefab("Worth"))).AddComponent<TextMesh>();
        var e = Spawn(f, 6);
        var sprite = e.damageSprite;
        Grab(ship);
        bool Hit(float hp)
        {
            if (e) Mouse(new Vector3(-5, e.transform.position.y));
            return e.health < hp;
        }
        Assert.True(Until(() => Hit(3)));
        Assert.Equal(Color.red, sprite.color);
        Run(.1f);
        Assert.Equal(Color.white, sprite.color);
        Assert.True(Until(() => Hit(1)));
        Assert.False(e);
        Assert.Equal("+10", GameObject.Find("Worth(Clone)").GetComponentInChildren<TextMesh>().text);
        Assert.Equal(10, InGameMenu.Instance.currencySumThisRun);
        Assert.True(GameObject.Find("HealthPickup(Clone)"));
        Assert.Empty(waves.MaxEnemies["FlyingFish"]);
        var gem = GameObject.Find("Gem").transform;
        var x = gem.position.x;
        Assert.True(GameObject.Find("Explosion(Clone)"));
        Run(.6f);
        Assert.Null(gem.parent);
        Assert.True(gem.position.x < x);
        Assert.False(GameObject.Find("Explosion(Clone)"));
        Assert.True(GameObject.Find("Smoke(Clone)"));
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData("Anchor")]
    [InlineData("Balloon")]
    [InlineData("Cage")]
    [InlineData("Kamakaze")]
    [InlineData("Crow")]
    [InlineData("Flak")]
    [InlineData("Fish")]
    [InlineData("Jet1")]
    [InlineData("Jet3")]
    [InlineData("Monkey")]
    [InlineData("Parakeet")]
    [InlineData("Sniper")]
    public void EachKindMovesAndShootsInItsPattern(string kind)
    {
        var ship = Level();
        var stats = ship.GetComponent<ShipStats>();
        Host.Step();
        var hp = stats.health;
        switch (kind)
        {
            case "Anchor":
            {
                var a = Foe<ArtilleryAnchor>(kind, 3, 1);
                a.bulletPref = Scenes.EnemyBullet();
                a.cannons = new[] { 0, 1, 2 }.Select(i => Scenes.Child("Cannon", a.gameObject, -.5f, i * .3f).transform).ToArray();
                a.anchorNum = 2;
                a.xRange = new Vector2(4, 6);
                a.StartYPosition = 6;
                a.minYPosition = 2;
                a.shootingDirection = Vector2.left;
                var e = Spawn(a);
                Run(.1f);
                var p = e.transform.position;
                Assert.InRange(p.x, 4, 6);
                Assert.InRange(p.y, 5.7f, 6);
                Assert.Equal(new[] { true, true, false }, e.cannons.Select(c => c.gameObject.activeSelf));
                Run(3);
                Assert.Equal(2, e.transform.position.y);
                Assert.Equal(2, Shots().Length);
                Assert.All(Shots(), s => Assert.Equal(new Vector2(-(p.x + 5) / 2, 0), V(s)));
                break;
            }
            case "Balloon":
            {
                var e = Bomber(Scenes.EnemyBullet(), 4, 4, 2, 1);
                Run(1.05f);
                Assert.Equal(2, e.transform.position.y);
                Assert.Empty(Shots());
                Run(1);
                Assert.InRange(e.transform.position.x, 2.9f, 3.1f);
                Assert.Equal(new Vector2(0, -6), V(Shots().Single()));
                break;
            }
            case "Cage":
            {
                var c = Foe<BirdCage>(kind, 9, 4);
                c.EnemyToSpawn = Foe<Kamakaze>("Kamakaze", 1, 3).gameObject;
                c.spawnSpeed = 1;
                c.spawnPosition = Scenes.Child("Door", c.gameObject, -1);
                var e = Spawn(c, 9);
                Assert.True(Until(() => GameObject.Find("Kamakaze(Clone)")));
                Assert.Equal(40 / 9f, e.transform.position.x, 3);
                var k = GameObject.Find("Kamakaze(Clone)").GetComponent<Kamakaze>();
                Host.Step(2);
                Assert.True(k.attack);
                Assert.True(Until(() => !k));
                Assert.Equal(hp - 5, stats.health);
                break;
            }
            case "Kamakaze":
            {
                var e = Spawn(Foe<Kamakaze>(kind, 1, 4));
                Run(2.5f);
                Assert.Equal(40 / 9f, e.transform.position.x, 3);
                Assert.False(e.attack);
                Assert.True(Until(() => !e));
                Assert.Equal(hp - 5, stats.health);
                break;
            }
            case "Crow":
            {
                var u = Foe<CorsairCrowUnit>("Unit", 1, 0);
                u.bulletPref = Scenes.EnemyBullet();
                u.rigidBodyRef = u.GetComponent<Rigidbody2D>();
                var c = Foe<CorsairCrow>(kind, 1, 4);
                c.corsairCrowUnitPref = u.gameObject;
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
                Assert.True(Until(() => !e));
                Assert.Empty(waves.MaxEnemies[kind]);
                break;
            }
            case "Flak":
            {
                var fc = Foe<FlakCannon>("Flak", 1, 1);
                (fc.bulletPref = Scenes.EnemyBullet()).name = "Ring";
                fc.Explosion = Scenes.Effect("Burst");
                var f = Foe<FlakCannonFlunky>(kind, 99, 4);
                f.bulletPref = fc;
                f.bulletVulcan = Scenes.EnemyBullet();
                f.VulcanBulletSpeed = 1;
                f.shootIntiialDelay = 5;
                f.shootInvervalRange = Vector2.one * 9;
                f.stayPosition = new Vector2(4, 2);
                f.bigCannonAnim = f.gameObject.AddComponent<Animator>();
                f.bulletSpawnPos = Scenes.Child("Big", f.gameObject, -1);
                f.bulletSpawnPosVulcan = Scenes.Child("Mini", f.MiniCannonPivot = Scenes.Child("Pivot", f.gameObject), 1);
                var e = Spawn(f, 8, 2);
                Run(1.1f);
                Assert.True(new Vector3(4, 2) == e.transform.position);
                Assert.True(new Vector3(-9, -2).normalized == e.MiniCannonPivot.transform.right);
                Grab(ship);
                Mouse(new Vector3(-5, 2));
                Assert.True(Until(() => GameObject.Find("Burst(Clone)")));
                Run(.2f);
                var ring = Shots("Ring");
                Assert.Equal(16, ring.Length);
                Assert.Equal(8, ring.Select(r => (Mathf.RoundToInt(V(r).x), Mathf.RoundToInt(V(r).y))).Distinct().Count());
                Assert.Contains("fire", e.bigCannonAnim.firedTriggers);
                break;
            }
            case "Fish":
            {
                var f = Scenes.FlyingFish();
                f.timeOnScreen = 3;
                var e = Spawn(f, 6);
                Run(2);
                var p = e.transform.position;
                Assert.Equal(2, ((Vector2)p - e.circlingCenter).magnitude, 2);
                Assert.Equal(Vector2.left * 6, V(Shots().Single()));
                Run(.4f);
                Assert.Equal(2, ((Vector2)e.transform.position - e.circlingCenter).magnitude, 2);
                Assert.True(p != e.transform.position);
                Run(2);
                Assert.True(V(e).x < -5);
                break;
            }
            case "Jet1":
            case "Jet3":
            {
                int n = kind[3] - '0';
                var j = Scenes.Jetpack();
                j.bulletNumPerShoot = n;
                var e = Spawn(j);
                Assert.True(Until(() => Shots().Any()));
                Assert.Equal(e.stayingXPosition, e.transform.position.x);
                Assert.Equal(n == 3 ? new[] { -2f, 0, 2 } : new[] { 4f }, Shots().Select(s => Mathf.Round(V(s).y)).OrderBy(y => y));
                Assert.All(Shots(), s => Assert.True(V(s).x < -4));
                Assert.Contains("shoot", e.mySprite.GetComponent<Animator>().firedTriggers);
                Run(1.05f);
                Assert.Equal(2 * n, Shots().Length);
                Run(1.1f);
                Assert.True(e.transform.position.x < e.stayingXPosition && e.speed > 1);
                break;
            }
            case "Monkey":
            {
                var m = Foe<MechanizedMissileMonkey>(kind, 3, 2);
                var b = Bullet<EnemyBulletGuided>("Missile", 3);
                b.maxAngularSpeed = 90;
                m.bulletPref = b;
                m.waypoints = new[] { new Vector2(0, 2), new Vector2(1, 2) };
                m.monkey1 = Scenes.Blank();
                m.monkey2 = Scenes.Blank();
                var e = Spawn(m, 7, 2);
                var sr = e.GetComponent<SpriteRenderer>();
                Run(1.2f);
                var first = Shots("Missile").Single();
                Assert.Same(m.monkey2, sr.sprite);
                Run(3);
                Assert.Same(first, Shots("Missile").Single());
                Assert.Same(m.monkey1, sr.sprite);
                Assert.True(Until(() => !first));
                Assert.Equal(hp - 5, stats.health);
                Assert.True(Until(() => Shots("Missile").Any()));
                break;
            }
            case "Parakeet":
            {
                var p = Foe<ParakeetElite>(kind, 3, 2);
                p.buffPref = Zone();
                p.randomMoveXRange = new Vector2(-1, 1);
                var e = Spawn(p, 7, 1);
                var xs = new HashSet<float>();
                Until(() =>
                {
                    xs.Add(Mathf.Round(e.transform.position.x * 10));
                    Assert.Equal(1, e.transform.position.y, 3);
                    return Time.time > 6;
                });
                Assert.True(xs.Count > 2);
                Assert.All(xs, x => Assert.InRange(x, 59, 81));
                Assert.True(GameObject.Find("Zone(Clone)"));
                Grab(ship);
                Mouse(new Vector3(-5, 1));
                Assert.True(Until(() => !e));
                Host.Step();
                Assert.Null(GameObject.Find("Zone(Clone)"));
                break;
            }
            case "Sniper":
            {
                var s = Foe<SandpiperSniper>(kind, 3, 4);
                var gun = Scenes.Child("Gun", s.gameObject);
                gun.AddComponent<LineRenderer>();
                s.BulletSpawnPoint = Scenes.Child("Muzzle", gun, .5f).transform;
                var d = Bullet<EnemyBulletRegular>("Dart", 10);
                d.isSniperBullet = d.dontDestroyOnHit = true;
                s.bulletPref = d.gameObject;
                var e = Spawn(s, 8, 2);
                var lr = e.GetComponentInChildren<LineRenderer>();
                Run(1.6f);
                Assert.InRange(e.transform.position.x, 2.8f, 3.2f);
                Assert.True(lr.enabled);
                Assert.Equal(2, lr.positions.Count);
                Assert.True(Until(() => Shots("Dart").Any()));
                var dart = Shots("Dart")[0];
                Assert.False(lr.enabled);
                Assert.True(Until(() => stats.health < hp));
                var at = dart.transform.position;
                Run(.3f);
                Assert.True(lr.enabled);
                Run(1.1f);
                Assert.Equal(at, dart.transform.position);
                Assert.Equal(hp - 5, stats.health);
                Run(.2f);
                Assert.False(dart);
                break;
            }
        }
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EnemyBulletsHurtOnlyOnTheirLayersShakeTheCameraByMagnitudeAndExplode()
    {
        var stats = Level().GetComponent<ShipStats>();
        var cam = Camera.main.transform;
        var peaks = new float[5];
        for (int i = 0; i < 5; i++)
        {
            var s = Scenes.EnemyBullet();
            s.ShakeMagnitude = i % 4;
            s.explodeOnDestroy = i > 2;
            s.explosion = Scenes.Effect(i == 3 ? "Boom" : "Dud", 99);
            if (i == 4) s.layerToDamage = 1 << Scenes.EnemyLayer;
            Bomber(s, -5, 3, 3, 0, 1 + 2 * i);
        }
        var hp = stats.health;
        for (int i = 0; i < 5; i++)
            Until(() =>
            {
                peaks[i] = Mathf.Max(peaks[i], (cam.position - new Vector3(0, 0, -10)).magnitude);
                return Time.time > 3 + 2 * i;
            });
        Assert.Equal(hp - 20, stats.health);
        Assert.Equal(0, peaks[0]);
        Assert.True(0 < peaks[1] && peaks[1] < peaks[2] && peaks[2] < peaks[3]);
        Assert.Equal(0, peaks[4]);
        Assert.True(GameObject.Find("Boom(Clone)"));
        Assert.False(GameObject.Find("Dud(Clone)"));
        Assert.True(Shots().Single().transform.position.y < -1);
    }

    [Fact]
    public void BackColliderAndRangeCheckRemoveWhatLeavesThePlayArea()
    {
        Level();
        Scenes.BackCollider();
        var a = Scenes.FlyingFish();
        a.timeOnScreen = 1;
        var b = Scenes.FlyingFish();
        b.timeOnScreen = 1;
        b.enemyType = "Ranged";
        (b.bulletPref = Scenes.EnemyBullet()).name = "Ranged";
        foreach (var g in new[] { b.gameObject, b.bulletPref.gameObject })
            g.AddComponent<RangeCheckDestroy>().validRangeLowerLeft = new Vector2(-10, -15);
        var fish = new[] { Spawn(a, 6), null };
        var w = waves;
        fish[1] = Spawn(b, 6);
        var gone = 0;
        fish[1].GetComponent<RangeCheckDestroy>().onDestroyed.AddListener(() => gone++);
        var shots = Shots().Concat(Shots("Ranged")).ToList();
        Assert.True(Until(() =>
        {
            shots.AddRange(Shots().Concat(Shots("Ranged")));
            Assert.All(Shots(), s => Assert.True(s.transform.position.x > -12));
            Assert.All(Shots("Ranged"), s => Assert.True(s.transform.position.x > -10.2f));
            return !fish[0] && !fish[1] && Time.time > 7;
        }));
        Assert.Equal(1, gone);
        Assert.Empty(w.MaxEnemies["FlyingFish"]);
        Assert.Empty(waves.MaxEnemies["Ranged"]);
        Assert.NotEmpty(shots);
        Assert.All(shots, s => Assert.False(s));
    }
}
