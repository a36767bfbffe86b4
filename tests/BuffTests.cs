/*
 * Checks the buff zones built by FoeTest.Zone: enemies and their bullets inside the trigger get
 * one BuffEnemyDamgeAndHP child adding 1 to damage and health. The buff goes when they leave or
 * when its time runs out. Foe gives each enemy damage 5 and health 3, so 6 and 4 mean buffed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BuffTests : FoeTest
{
    /// <summary>
    /// Copies a Foe prefab into play inside the zone; layer lets a test put it on an ignored layer.
    /// </summary>
    static Enemy Dummy(int layer = Scenes.EnemyLayer)
    {
        var e = Foe<Enemy>("Dummy");
        e.gameObject.layer = layer;
        return Object.Instantiate(e);
    }

    static BuffBasic[] Buffs(Component c) => c.GetComponentsInChildren<BuffBasic>();

    [Fact]
    public void AnEnemyAndItsBulletInTheZoneGainDamageAndHealthOnceAndLoseThemOnLeaving()
    {
        Object.Instantiate(Zone());
        var p = Host.Prefab("Bomb");
        p.tag = "EnemyBullet";
        p.AddComponent<Rigidbody2D>().gravityScale = 0;
        var bomb = p.AddComponent<EnemyBulletRegular>();
        bomb.damage = 5;
        bomb.defaultSpeed = 1;
        Scenes.Child("Hit", p).AddComponent<CircleCollider2D>().isTrigger = true;
        // The balloon starts at x 3 and drops its bomb inside the zone. By 1.2 s both carry the
        // buff, and 1.8 s later both are back to base values.
        var e = Bomber(bomb, 3, 0, 0, 2);
        Run(1.2f);
        var b = Shots("Bomb").Single().GetComponent<EnemyBulletRegular>();
        Assert.Equal((6f, 4f, 6f), (e.damage, e.health, b.damage));
        Assert.Single(Buffs(e));
        Assert.Single(Buffs(b));
        Run(1.8f);
        Assert.Equal((5f, 3f, 5f), (e.damage, e.health, b.damage));
        Assert.Empty(Buffs(e));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void IgnoredLayersAndNonEnemiesGetNothing()
    {
        var z = Zone();
        // Bit 10 of the mask matches the layer Dummy(10) uses, so that enemy is skipped; the rock
        // has no Enemy component.
        z.GetComponent<TriggerAddBuff>().ignoreLayer = 1 << 10;
        Object.Instantiate(z);
        var shy = Dummy(10);
        var rock = new GameObject("Rock");
        Scenes.Body<CircleCollider2D>(rock);
        Run(.5f);
        Assert.Equal((5f, 3f), (shy.damage, shy.health));
        Assert.Empty(Buffs(shy));
        Assert.Empty(Buffs(rock.transform));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ATimedBuffEndsByItself()
    {
        Object.Instantiate(Zone(.5f));
        var e = Dummy();
        Run(.2f);
        var buff = Buffs(e).Single();
        Assert.Equal((6f, 4f), (e.damage, e.health));
        // When the timed buff destroys itself the values revert, but one step later the enemy,
        // still inside, gains a new buff.
        Until(() => !buff);
        Assert.Equal((5f, 3f), (e.damage, e.health));
        Host.Step();
        Assert.Equal((6f, 4f), (e.damage, e.health));
    }

    [Fact]
    public void ASecondBuffOfTheKindIsNotStacked()
    {
        var z = Zone();
        Object.Instantiate(z);
        // Two overlapping zones still give only one buff and only +1.
        Object.Instantiate(z);
        var e = Dummy();
        Run(.5f);
        Assert.Equal((6f, 4f), (e.damage, e.health));
        Assert.Single(Buffs(e));
    }
}
