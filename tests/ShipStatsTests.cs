/*
 * Plays the level scene and checks the ship's health, energy, fuel and their HUD bars against
 * upgrades, enemy damage, pickups, death and invincibility. Play writes upgrade levels and the
 * secondary weapon into the save before it spawns the ship, so the ship starts with those values.
 * The helpers build enemy bullets, a target, a steam laser and kamikaze prefabs whose collisions
 * reach the ship. Each test shares the ship field that Play sets, so Play must run before Hit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ShipStatsTests : GameTest
{
    /// <summary>
    /// Set by Play; Hit places prefabs at this ship's position, so Hit needs Play first.
    /// </summary>
    ShipAttacking ship;

    // The save upgraded as the upgrade menu does, then the level with its HUD; the ship grabbed.
    ShipStats Play(int armor = 0, int up = 0, string secondary = "none")
    {
        var save = Scenes.PersistentManagers();
        Host.Step();
        save.SetUpgradeLevel("Armor", armor);
        // The same level goes to all three; with up = 2 the ship starts at 70 health and 8 energy,
        // against 50 and 4 at level 0 as the other tests expect.
        foreach (var n in new[] { "Max Health", "Energy Regen", "Total Energy" }) save.SetUpgradeLevel(n, up);
        save.CurrentSecondaryWeaponID = secondary;
        Scenes.Camera();
        ship = Scenes.Ship();
        Scenes.Menu();
        Scenes.Hud();
        Scenes.HealthPickup();
        Grab(ship);
        return ship.GetComponent<ShipStats>();
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so a hidden or missing bar throws here instead
    /// of reading 0.
    /// </summary>
    static float Bar(string name) => GameObject.Find(name).GetComponent<Slider>().value;

    /// <summary>
    /// NaN marks that no x was given: the prefab then lands right on the ship, otherwise at (x, 0).
    /// </summary>
    void Hit(GameObject prefab, float x = float.NaN) =>
        Object.Instantiate(prefab, float.IsNaN(x) ? ship.transform.position : new Vector3(x, 0), Quaternion.identity);

    static GameObject Bullet(float damage)
    {
        var b = Scenes.EnemyBullet();
        b.damage = damage;
        return b.gameObject;
    }

    /// <summary>
    /// An enemy-tagged prefab on the enemy layer with a radius-1 circle body, trigger or solid,
    /// plus the component T.
    /// </summary>
    static GameObject Prefab<T>(string name, bool trigger = false) where T : Component
    {
        var go = Host.Prefab(name);
        go.tag = "Enemy";
        go.layer = Scenes.EnemyLayer;
        Scenes.Body<CircleCollider2D>(go, 1, trigger);
        go.AddComponent<T>();
        return go;
    }

    // A sitting enemy worth 7 that always drops a pickup.
    static GameObject Target()
    {
        var go = Prefab<Enemy>("Target");
        var e = go.GetComponent<Enemy>();
        // Health 1 lets a single shot kill it; Worth 7 is the sum the fail panel later shows.
        e.health = e.rateOfSpawningHealthpickup = 1;
        e.Worth = 7;
        e.damageSprite = go.AddComponent<SpriteRenderer>();
        return go;
    }

    static GameObject Lazer()
    {
        var go = Host.Prefab("EnemyLazer");
        var l = go.AddComponent<SteamLazer>();
        l.isEnemies = true;
        l.damage = 5;
        // The mask holds only the player layer, so the laser reacts to the ship alone; each of the
        // two Steam children gets a particle system.
        l.LM = 1 << Scenes.PlayerLayer;
        for (int i = 0; i < 2; i++) Scenes.Child("Steam", go).AddComponent<ParticleSystem>();
        return go;
    }

    [Fact]
    public void AnUpgradedShipIsHitShootsAnEnemyAndFliesIntoItsDroppedPickup()
    {
        // Armor 4 with the other three upgrades at 2: value and bar both start at 70 health and 8
        // energy.
        var s = Play(4, 2);
        Assert.Equal((70f, 8f, 70f, 8f), (s.health, s.energy, Bar("HealthBar"), Bar("EnergyBar")));
        Hit(Bullet(40));
        Host.Step(2);
        Assert.Equal(50, s.health);
        // A 40 hit takes health from 70 to 50 at once, while the bar is expected part way, since
        // it moves toward the value over frames.
        Assert.InRange(Bar("HealthBar"), 50.1f, 69.9f);
        Hit(Target(), 1);
        // The target at x = 1 dies to the ship's fire and drops its pickup within 60 steps.
        Assert.True(Host.StepUntil(() => GameObject.Find("HealthPickup(Clone)"), 60));
        // Steering to x = -1.5 brings the ship onto the pickup; one pickup adds 10 (50 to 60), and
        // the bar catches up within a second.
        Mouse(new Vector3(-1.5f, 0));
        Assert.True(Host.StepUntil(() => s.health > 50, 60));
        Host.StepSeconds(1);
        Assert.Equal((60f, 60f), (s.health, Bar("HealthBar")));
        Assert.Null(GameObject.Find("HealthPickup(Clone)"));
        Assert.Empty(Host.Errors);
    }

    [Theory, InlineData(0), InlineData(1), InlineData(2)]
    public void EnemyBulletKamakazeAndEnemyLazerTakeDamageOverArmor(int source)
    {
        var s = Play(4);
        var k = Prefab<Kamakaze>("Kamakaze");
        k.GetComponent<Kamakaze>().damage = 5;
        // Source 0 is a 5-damage bullet and 1 the kamikaze, both placed on the ship; 2 is the
        // laser at x = 8, reaching the ship from afar. Each takes 2.5 off 50 under armor 4.
        Hit(source == 0 ? Bullet(5) : source == 1 ? k : Lazer(), source == 2 ? 8 : float.NaN);
        Assert.True(Host.StepUntil(() => s.health < 50, 30));
        Assert.Equal(47.5f, s.health);
    }

    [Fact]
    public void EnergyIsSpentRegeneratesAtTheSavedRateUpToTheTotalAndTheBarsFollow()
    {
        // Default upgrades give a total of 4 energy; the rocket prefab is set so that S can fire
        // the secondary.
        var s = Play(secondary: "Dumbfire Rockets");
        ship.dumbfireRockets = Host.Prefab("Rocket");
        Input.PressKey(KeyCode.S);
        Host.Step();
        // One firing spends 3 of the 4 energy; the bar still lies between 2 and 4 because it lags
        // the value.
        Assert.Equal(1, s.energy);
        Assert.InRange(Bar("EnergyBar"), 2, 3.99f);
        Host.StepSeconds(2);
        // Energy regains about one point in two seconds at level 0, and by then the bar has caught
        // up exactly.
        Assert.Equal(2, s.energy, 3);
        Assert.Equal(s.energy, Bar("EnergyBar"));
        Host.StepSeconds(10);
        // Ten more seconds would pass 4, so the value is capped at the total.
        Assert.Equal(4, s.energy);
        s.fuel = 30;
        Host.Step();
        Assert.Equal(30, Bar("FuelBar"));
    }

    [Fact]
    public void APickupHealsNoFurtherThanTheMax()
    {
        var s = Play();
        // 5 damage takes 50 to 45; the pickup's 10 would give 55, but health stops at the max of
        // 50.
        Hit(Bullet(5));
        Host.Step(2);
        Hit((GameObject)Resources.Load("HealthPickup"));
        Host.Step(2);
        Assert.Equal(50, s.health);
    }

    [Fact]
    public void AtZeroHealthTheShipIsDeadCannotBeSteeredOrFireTheFailPanelShowsTheRunsCurrencyAndTheLevelIsNotWon()
    {
        var s = Play();
        // A single 3-second wave, so the level could end in a win; the last asserts expect that
        // death prevents it.
        new GameObject("WaveManager").AddComponent<WaveManager>().waves.Add(new WaveManager.Wave { waveLength = 3 });
        Hit(Target(), 1);
        Host.StepSeconds(1);
        // 50 damage on base health 50 kills in one hit; the fail panel then shows the 7 earned
        // from the target.
        Hit(Bullet(50));
        Host.Step(2);
        var menu = InGameMenu.Instance;
        Assert.True(s.Dead && menu.restartPanelRef.activeSelf);
        Assert.Equal("7", menu.currencyStatsFailureTextRef.text);
        var at = ship.transform.position;
        var bullets = GameObject.Find("BulletGroup").transform;
        // Bullets sit under BulletGroup, so its child count tells whether the dead ship still
        // fires.
        int fired = bullets.childCount;
        Mouse(new Vector3(-5, 3));
        Host.StepSeconds(2.5f);
        Assert.Equal(at, ship.transform.position);
        Assert.Equal(fired, bullets.childCount);
        Mouse(at, false);
        Host.StepSeconds(5);
        // The game is paused, the won button stays hidden and the PlayerPrefs entry keyed by the
        // scene name stays 0.
        Assert.Equal(0, Time.timeScale);
        Assert.False(InGameMenu.Instance.wonButtonRef.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt(SceneManager.GetActiveScene().name));
    }

    [Theory, InlineData(0), InlineData(1), InlineData(2)]
    public void DamageWhileInvincibleUnderTheBubbleShieldPollyBombOrWonChangesNothing(int how)
    {
        // up = 2 gives 70 health; each case turns on invincibility its own way before a 5-damage
        // laser fires from x = 8.
        var s = Play(up: 2, secondary: "Bubble Shield");
        var shield = Host.Prefab("Shield");
        shield.AddComponent<BubbleShield>().shieldGraphicRef = shield.AddComponent<SpriteRenderer>();
        ship.bubbleShield = shield;
        var abilities = new GameObject("AbilityManager").AddComponent<AbilityManager>();
        abilities.SA = Scenes.Abilities(ship);
        abilities.ability1Slider = Scenes.Child("Slider", null).AddComponent<Slider>();
        Host.Step();
        // Case 0 fires the bubble shield secondary with S, 1 uses the first ability through its
        // button, 2 adds a wave manager with no waves, which the test name counts as won.
        if (how == 0) Input.PressKey(KeyCode.S);
        if (how == 1) Scenes.Button("Ability", null, abilities.Ability1Clicked).Click();
        if (how == 2) new GameObject("WaveManager").AddComponent<WaveManager>();
        Host.Step();
        Hit(Lazer(), 8);
        Host.StepSeconds(0.3f);
        // Health stays 70 through 0.3 s of laser contact.
        Assert.Equal(70, s.health);
        Assert.Empty(Host.Errors);
    }
}
