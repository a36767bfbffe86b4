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

    bool Logged(string s) => log.ToString().Contains(s);
    static void At(float t) => Host.StepUntil(() => Time.time >= t, 99999);
    static int N(string bullet) => GameObject.FindGameObjectsWithTag("EnemyBullet").Count(g => g.name == bullet + "(Clone)");
    static Vector2 V(float x, float y) => new Vector2(x, y);
    static Vector2 Dir(GameObject b) => b.GetComponent<Rigidbody2D>().velocity.normalized;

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
        Host.SetField(g, "bulletPrefab", bullet.gameObject);
        Host.SetField(g, "gunShootPoint", Scenes.Child("Point", go, -0.5f).transform);
        Host.SetField(g, "aim", aim);
        Host.SetField(g, "isTriShot", tri);
        return g;
    }

    Boss Spawn(Boss prefab)
    {
        new GameObject("BossManager").AddComponent<BossManager>().Bosses = new() { new BossEntry { Boss = prefab.gameObject, BossScriptRef = prefab } };
        bar = Scenes.Child("Bar", null).AddComponent<Slider>();
        var progress = bar.gameObject.AddComponent<ProgressManager>();
        progress.isBossLevel = true;
        progress.progressSlider = bar;
        Host.Step();
        return GameObject.Find("Polly(Clone)").GetComponent<Boss>();
    }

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
        Assert.Equal(4.44f, boss.transform.position.x, 0.02f);
        Assert.True(Logged("Playing Stage: 2/2"));
        var sprite = boss.transform.GetChild(0).GetComponent<SpriteRenderer>();
        Assert.True(Host.StepUntil(() => sprite.color != Color.white, 300));
        Assert.Equal(new Color32(244, 66, 83, 255), (Color32)sprite.color);
        Assert.Equal(100 - boss.Health * 10, bar.value, 3);
        Assert.True(bar.value > 0);
        Assert.True(Host.StepUntil(() => sprite.color == Color.white, 7));
        Assert.True(Host.StepUntil(() => !boss, 600));
        Assert.True(ship.GetComponent<ShipMovement>().Won);
        Assert.Equal(4.44f, GameObject.Find("PetesDeath(Clone)").transform.position.x, 0.02f);
        Assert.Equal(100, bar.value);
        Assert.Empty(Host.Errors);
    }
}
