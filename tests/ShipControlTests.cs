/*
 * Ship control and weapons are exercised with scripted mouse, touch and key input in the stepped
 * host. Ship writes the chosen weapons and upgrade levels to the save, builds a level ship, then
 * hangs every weapon prefab on it. Target places 100-health enemies on the enemy layer, and UI
 * adds the weapon-switch button. Player shots are counted as children of BulletGroup, and damage
 * is read as health lost from 100. Grab steps past the 4 s intro before pressing on the ship, so
 * it comes after setup.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using P = UnityEngine.TouchPhase;

public class ShipControlTests : GameTest
{
    /// <summary>
    /// Passes when the positions are within 1e-3 and shows the actual value otherwise.
    /// </summary>
    static void Near(Vector3 e, Vector3 a) => Assert.True((e - a).magnitude < 1e-3f, a + " not " + e);
    static Touch At(float x, float y, P p) => new Touch { position = Camera.main.WorldToScreenPoint(new Vector3(x, y)), phase = p };
    static void Touch(Vector3 w, P p) => Input.SetTouches(At(w.x, w.y, p));

    /// <summary>
    /// Live player shots are parented here, so childCount is the number still flying.
    /// </summary>
    static Transform Group => GameObject.Find("BulletGroup").transform;

    /// <summary>
    /// The manager gets a frame, then the weapon IDs, Damage level 2 and the given Total Energy
    /// level are set, and only then is the ship made. With Damage at 2, one Basic Cannon shot takes
    /// 3 health, 100 → 97.
    /// </summary>
    static ShipAttacking Ship(string primary, string secondary = "none", int energy = 0)
    {
        var save = Scenes.PersistentManagers();
        Host.Step();
        save.CurrentPrimaryWeaponID = primary;
        save.CurrentSecondaryWeaponID = secondary;
        save.SetUpgradeLevel("Damage", 2);
        save.SetUpgradeLevel("Total Energy", energy);
        Scenes.Camera();
        var s = Scenes.Ship();
        Scenes.Menu();
        s.boomerang = Host.Prefab("Boomerang");
        s.boomerang.AddComponent<newBoomerang>();
        var b = Scenes.Child("Blade", s.boomerang).AddComponent<BulletScript>();
        b.gameObject.AddComponent<CircleCollider2D>().isTrigger = b.isBoomer = true;
        b.damage = 1;
        b.tagToCollideWith = new[] { "Enemy" };
        var r = Pf<dumbfireRocket>("Rocket");
        r.damage = 6;
        r.blastRadius = 2;
        r.mySprite = r.gameObject.AddComponent<SpriteRenderer>();
        r.Explosion = Scenes.Effect("Explosion");
        s.dumbfireRockets = r.gameObject;
        var p = Pf<ParrotBullet>("Parrot");
        p.damage = 6;
        p.blastRadius = 2;
        p.bulletSpeed = 10;
        p.explosion = r.Explosion;
        p.gameObject.AddComponent<SpriteRenderer>();
        s.parrotLauncher = p.gameObject;
        var h = Pf<HeavyCannon>("Heavy");
        h.damage = 6;
        h.bulletSpeed = 1;
        s.heavyCannon = h.gameObject;
        var sh = Scenes.Body<CircleCollider2D>(Host.Prefab("Shield"), 6, true).gameObject;
        sh.AddComponent<BubbleShield>().shieldGraphicRef = sh.AddComponent<SpriteRenderer>();
        s.bubbleShield = sh;
        var l = Pf<SteamLazer>("Lazer");
        // This is a layer mask with only the enemy layer's bit set.
        l.LM = 1 << Scenes.EnemyLayer;
        s.steamLazer = l.gameObject;
        s.steamLazerChargingEffect = Host.Prefab("Charge");
        foreach (var g in new[] { s.steamLazer, s.steamLazer, s.steamLazerChargingEffect }) Scenes.Child("Steam", g).AddComponent<ParticleSystem>();
        return s;
    }

    /// <summary>
    /// A gravity-free Rigidbody2D keeps each shot on its straight path.
    /// </summary>
    static T Pf<T>(string name) where T : Component
    {
        var p = Host.Prefab(name);
        p.AddComponent<Rigidbody2D>().gravityScale = 0;
        return p.AddComponent<T>();
    }

    static Button UI()
    {
        var ui = new GameObject("LevelUI");
        ui.AddComponent<Animator>();
        return Scenes.Button("Switch", ui, ui.AddComponent<LevelUI>().OnSwitchWeaponClicked);
    }

    static Enemy Target(float x, float y = 0, string tag = "Enemy")
    {
        var go = new GameObject("Target") { tag = tag, layer = Scenes.EnemyLayer };
        go.transform.position = new Vector3(x, y);
        Scenes.Body<CircleCollider2D>(go);
        var e = go.AddComponent<Enemy>();
        e.health = 100;
        e.damageSprite = go.AddComponent<SpriteRenderer>();
        return e;
    }

    [Fact]
    public void MouseFliesTheShipAfterTheIntroAndReleaseSlowsTime()
    {
        var t = Level().transform;
        var m = t.GetComponent<ShipMovement>();
        Host.StepSeconds(2);
        Mouse(t.position);
        Host.Step();
        Mouse(new Vector3(0, 2));
        Host.StepSeconds(1.9f);
        // Grabbed at 2 s, the ship still sits at (-5, 0) at 3.9 s, because the intro holds it
        // until 4 s.
        Near(new Vector3(-5, 0), t.position);
        Host.StepSeconds(0.2f);
        // By 4.1 s the ship is at (2.5, 2), 2.5 to the right of the mouse point (0, 2).
        Near(new Vector3(2.5f, 2), t.position);
        Mouse(t.position, false);
        Host.Step();
        // Letting go slows time to a quarter, and pressing on the ship again restores 1.
        Assert.Equal(0.25f, Time.timeScale);
        Assert.False(m.touchingShip);
        Mouse(t.position);
        Host.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(m.touchingShip);
        Assert.Empty(Host.Errors);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void TouchGrabsByItsHoldingSpotFollowsOrMovesByDeltaAndEndSlowsTime(bool delta)
    {
        var t = Level().transform;
        var m = t.GetComponent<ShipMovement>();
        m.movementModeDelta = delta;
        // A 3 × 3 HoldingSpot makes the touch at (-5, 1), one unit above the ship, land on it.
        GameObject.Find("HoldingSpot").GetComponent<BoxCollider2D>().size = Vector2.one * 3;
        Host.StepSeconds(4.1f);
        Touch(new Vector3(-5, 1), P.Began);
        Host.Step();
        Assert.Equal(1f, Time.timeScale);
        Touch(new Vector3(-4.5f, 1.5f), P.Moved);
        Host.Step(2);
        // Follow mode puts the ship at the finger plus the same 2.5 x offset: (-4.5, 1.5) → (-2,
        // 1.5). Delta mode moves it from (-5, 0) by the (0.5, 0.5) finger move once per stepped
        // frame, giving (-4, 1).
        Near(delta ? new Vector3(-4, 1) : new Vector3(-2, 1.5f), t.position);
        Touch(t.position, P.Ended);
        Host.Step();
        Assert.Equal(0.25f, Time.timeScale);
        Assert.False(m.touchingShip);
    }

    [Fact]
    public void TheSecondFingerKeepsTheShipWhenTheFirstLifts()
    {
        var m = Level().GetComponent<ShipMovement>();
        GameObject.Find("HoldingSpot").GetComponent<BoxCollider2D>().size = Vector2.one * 3;
        Host.StepSeconds(4.1f);
        // The first finger presses empty space at (0, 3) and the second presses the ship; when the
        // first lifts, the stationary second keeps the hold.
        Input.SetTouches(At(0, 3, P.Began), At(-5, 1, P.Began));
        Host.Step();
        Input.SetTouches(At(0, 3, P.Ended), At(-5, 1, P.Stationary));
        Host.Step(2);
        Assert.True(m.touchingShip);
        Assert.Empty(Host.Errors);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void APressOnEmptySpaceGrabsNothing(bool touch)
    {
        var t = Level().transform;
        Host.StepSeconds(4.1f);
        if (touch) Touch(new Vector3(0, 3), P.Began); else Mouse(new Vector3(0, 3));
        Host.Step(2);
        Assert.False(t.GetComponent<ShipMovement>().touchingShip);
        Near(new Vector3(-5, 0), t.position);
    }

    [Theory, InlineData("Basic Cannon", 7, "0"), InlineData("Vulcan Repeater", 18, "0"), InlineData("Tri Shot", 12, "0 7 353"), InlineData("Boomerang", 1, "0")]
    public void TheSavedPrimaryFiresAtItsRateWhileHeld(string gun, int shots, string angles)
    {
        var s = Ship(gun);
        Grab(s);
        Host.StepSeconds(1.5f);
        // 1.5 s after the grab, the counts are 7 Basic Cannon shots, 18 Vulcan, 12 Tri Shot
        // pellets and one Boomerang.
        Assert.Equal(shots, Group.childCount);
        Assert.False(s.SecondaryFireButton.activeSelf);
        // The distinct rounded angles are straight ahead only, except for Tri Shot's 0 and ±7°
        // (353).
        Assert.Equal(angles, string.Join(" ", Group.Cast<Transform>().Select(b => Mathf.RoundToInt(b.eulerAngles.z)).Distinct().OrderBy(a => a)));
        Assert.Empty(Host.Errors);
    }

    [Theory, InlineData("Basic Cannon", 100), InlineData("Boomerang", 97)]
    public void AShotDamagesTaggedTargetsByTheUpgradeAndOnlyABoomerPassesThrough(string gun, float behind)
    {
        var s = Ship(gun);
        // An untagged target at x = 1 sits in the path, followed by tagged ones at 3 and 5.
        var (other, first, second) = (Target(1, 0, "Untagged"), Target(3), Target(5));
        Grab(s);
        Host.StepUntil(() => Group.childCount > 0, 99);
        // Releasing as soon as the first shot exists stops further fire, so only that shot flies.
        Mouse(Vector3.zero, false);
        Host.StepSeconds(8);
        // The untagged target is passed untouched and the first target loses 3. A Basic Cannon
        // shot ends there, while the boomer blade goes on and takes 3 from the second as well.
        Assert.Equal(new[] { 100, 97, behind }, new[] { other.health, first.health, second.health });
    }

    [Fact]
    public void ASpawnerFiresAtItsRateABigMissleStopsAtAnEnemyAndTheBoomerangPropHitsWhatItPasses()
    {
        var ship = Level();
        var gun = new GameObject("Turret").AddComponent<BulletSpawner>();
        gun.transform.position = new Vector3(-8, 4);
        gun.bulletPref = Scenes.PlayerBullet();
        var big = Scenes.Child("BigGun", ship.gameObject).AddComponent<BigGunSpawner>();
        big.BigMissle = Pf<BigMissle>("BigMissle").gameObject;
        big.BigMissle.AddComponent<CircleCollider2D>();
        big.BigMissle.GetComponent<BigMissle>().bulletSpeed = 15;
        var prop = Pf<Boomerang>("BoomerangProp");
        prop.gameObject.AddComponent<CircleCollider2D>();
        prop.damage = 1;
        var (wall, passed) = (Target(0), Target(5, -3));
        Host.StepSeconds(1.02f);
        // The turret puts out ten player bullets in 1.02 s, and with canFire off the count stays
        // put for the next second.
        Assert.Equal(10, Group.childCount);
        gun.canFire = false;
        Host.StepSeconds(1);
        Assert.Equal(10, Group.childCount);
        big.spawnBigMissle();
        var missle = GameObject.Find("BigMissle(Clone)");
        float x = 0;
        Assert.True(Host.StepUntil(() => { if (missle) x = missle.transform.position.x; return !missle; }, 300));
        // The big missile's last seen x is between -1.5 and -0.5, short of the wall at x = 0, and
        // the wall keeps 100 health.
        Assert.InRange(x, -1.5f, -0.5f);
        Assert.Equal(100, wall.health);
        // The prop is dropped half a unit right of the second target and hurts it within three
        // frames.
        Object.Instantiate(prop.gameObject, passed.transform.position + Vector3.right * .5f, Quaternion.identity);
        Host.Step(3);
        Assert.True(passed.health < 100);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void NothingFiresWhileTheShipIsNotHeldOrTimeIsSlowed()
    {
        var s = Ship("Vulcan Repeater");
        // A press starting during the intro leaves the ship held but time at a quarter. A later
        // press on empty space restores time without a hold, and nothing fires in either case.
        Host.StepSeconds(3.5f);
        Mouse(s.transform.position);
        Host.StepSeconds(2);
        Assert.True(s.GetComponent<ShipMovement>().touchingShip);
        Assert.Equal(0.25f, Time.timeScale);
        Mouse(Vector3.zero, false);
        Host.Step();
        Mouse(new Vector3(0, 3));
        Host.StepSeconds(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, Group.childCount);
    }

    [Fact]
    public void TheSwitchButtonFiresARocketThatBlastsAroundItsHitAndGoesBackToPrimary()
    {
        var s = Ship("Basic Cannon", "Dumbfire Rockets");
        var b = UI();
        var (hit, near, far) = (Target(1), Target(1, 1.5f), Target(1, 3));
        Grab(s);
        b.Click();
        Host.Step(8);
        // The rocket hits the target at (1, 0), and its radius-2 blast also takes 8 from the one
        // 1.5 above. The one 3 above is out of reach.
        Assert.Equal(new[] { 92, 92, 100f }, new[] { hit.health, near.health, far.health });
        Assert.True(s.usingPrimaryWeapons);
        // With Total Energy at 0, the energy left after the rocket is between 1 and 1.1.
        Assert.InRange(s.GetComponent<ShipStats>().energy, 1, 1.1f);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SpaceLaunchesAParrotThatHomesOnTheNearestEnemy()
    {
        var s = Ship("Basic Cannon", "Parrot Launcher");
        UI();
        // From the ship at (-5, 0), the target at (2, 3) is about 7.6 away and the one at (8, -3)
        // about 13.3, so only the nearer is hit.
        var (near, far) = (Target(2, 3), Target(8, -3));
        Grab(s);
        Input.PressKey(KeyCode.Space);
        Host.StepSeconds(1);
        Assert.Equal(new[] { 92, 100f }, new[] { near.health, far.health });
    }

    [Fact]
    public void TheSKeyFiresTheHeavyCannonThatHitsOnItsHalfSecondTicks()
    {
        var s = Ship("Basic Cannon", "Heavy Cannon", 1);
        var e = Target(-0.5f, 1.2f);
        Grab(s);
        Input.PressKey(KeyCode.S);
        // Hits land on half-second ticks: none by 0.45 s, 4 by 0.55 s and 8 by 1.05 s.
        Host.StepSeconds(0.45f);
        Assert.Equal(100, e.health);
        Host.StepSeconds(0.1f);
        Assert.Equal(96, e.health);
        Host.StepSeconds(0.5f);
        Assert.Equal(92, e.health);
    }

    [Fact]
    public void TheBubbleShieldEatsEnemyBulletsAndKeepsTheShipInvincibleForItsTime()
    {
        var s = Ship("Basic Cannon", "Bubble Shield", 2);
        var st = s.GetComponent<ShipStats>();
        var b = UI();
        Grab(s);
        b.Click();
        var bullet = Object.Instantiate(Scenes.EnemyBullet());
        Host.Step();
        // The enemy bullet starts 9 above and 0.5 right of the ship and flies down into the
        // shield.
        bullet.Shoot(s.transform.position + new Vector3(0.5f, 9), Vector2.down);
        Host.StepSeconds(1);
        Assert.True(!bullet && st.Invincible);
        // Counted from the cast, invincibility still holds at about 4.8 s and is gone by 5.1 s.
        Host.StepSeconds(3.8f);
        Assert.True(st.Invincible);
        Host.StepSeconds(0.3f);
        Assert.False(st.Invincible);
        Assert.Equal(0, s.grouper.transform.childCount);
    }

    [Fact]
    public void TheSteamLazerBeamsAfterItsChargeAndFreesTheNextShotWhenItEnds()
    {
        var s = Ship("Basic Cannon", "Steam Lazer", 5);
        var st = s.GetComponent<ShipStats>();
        var e = Target(3, 0.8f);
        Grab(s);
        Input.PressKey(KeyCode.S);
        // 0.9 s after S the beam has done no damage yet, and energy sits between 9 and 9.5.
        Host.StepSeconds(0.9f);
        Assert.Equal(100, e.health);
        Assert.InRange(st.energy, 9, 9.5f);
        Input.PressKey(KeyCode.S);
        Host.StepSeconds(1);
        Assert.InRange(st.energy, 9.5f, 10);
        Host.StepSeconds(3.2f);
        // Over the next 4.2 s the beam takes 52 to 55 health.
        Assert.InRange(e.health, 45, 48);
        // Once the beam has ended, S fires again and energy drops to between 6.5 and 7.
        Input.PressKey(KeyCode.S);
        Host.Step();
        Assert.InRange(st.energy, 6.5f, 7);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SwitchGunsCyclesTheChosenWeaponInItsFixedOrder()
    {
        var s = Level();
        var seen = "";
        for (int i = 0; i < 9; i++)
        {
            // switchGuns steps through the primary cycle, whose first letters run V T S B B.
            // Calling switchGunType before the sixth call moves to the secondary cycle, P H B D.
            if (i == 5) s.switchGunType();
            s.switchGuns();
            seen += (s.usingPrimaryWeapons ? s.selectedPrimaryGun : s.selectedSecondaryGun)[0];
        }
        Assert.Equal("VTSBBPHBD", seen);
    }

    [Fact]
    public void TheSteamLazerInThePrimaryCycleStopsTheTriShot()
    {
        var s = Ship("Tri Shot");
        Grab(s);
        // From Tri Shot the next primary in that cycle is the S entry; after the switch, no more
        // shots join the group.
        s.switchGuns();
        Host.Step();
        int shots = Group.childCount;
        Host.StepSeconds(1.5f);
        Assert.Equal(shots, Group.childCount);
    }

    [Fact]
    public void TooLittleEnergyFiresNothingAndShowsEnergyNotEnough()
    {
        var s = Ship("Basic Cannon", "Heavy Cannon");
        UI();
        Grab(s);
        Input.PressKey(KeyCode.Space);
        Host.Step(2);
        Assert.True(s.usingPrimaryWeapons);
        // With Total Energy 0, energy stays at 4 and the ship stays on primary. The UI animator
        // fires only EnergyNotEnough, and no heavy cannon shot is made.
        Assert.Equal(4, s.GetComponent<ShipStats>().energy);
        Assert.Equal(new[] { "EnergyNotEnough" }, GameObject.Find("LevelUI").GetComponent<Animator>().firedTriggers);
        Assert.Null(GameObject.Find("Heavy(Clone)"));
    }

    /// <summary>
    /// Callers start just after one cast, with the ship already grabbed.
    /// </summary>
    static AbilityManager Abilities(ShipAttacking s)
    {
        var m = new GameObject("Abilities").AddComponent<AbilityManager>();
        m.SA = Scenes.Abilities(s);
        m.ability1Slider = m.gameObject.AddComponent<Slider>();
        Grab(s);
        Scenes.Button("Cast", m.gameObject, m.Ability1Clicked).Click();
        return m;
    }

    [Fact]
    public void TheAbilityButtonCastsThePollyBombDashAndTheSliderRecharges()
    {
        var s = Level();
        var (st, sm, t) = (s.GetComponent<ShipStats>(), s.GetComponent<ShipMovement>(), s.transform);
        var m = Abilities(s);
        Host.Step();
        Assert.True(st.Invincible && !sm.controlable);
        // The dash carries the ship to x ≥ 3.5 within 20 frames. Control returns within 60 frames,
        // ending invincibility.
        Assert.True(Host.StepUntil(() => t.position.x >= 3.5f, 20));
        Assert.True(Host.StepUntil(() => sm.controlable, 60));
        Assert.False(st.Invincible);
        Assert.InRange(m.SA.FireEffect.GetComponent<ParticleSystem>().emission.rateOverTime.constant, 0, 999);
        // 2.1 s later the fire effect is off and the ability is still recharging; by 4.2 s it is
        // ready again.
        Host.StepSeconds(2.1f);
        Assert.False(m.SA.FireEffect.activeSelf || m.ability1Ready);
        Host.StepSeconds(2.1f);
        Assert.True(m.ability1Ready);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AClickWhileRechargingCastsNothing()
    {
        var m = Abilities(Level());
        Host.StepSeconds(2);
        // A click 2 s into the recharge casts nothing, and the slider keeps rising.
        var v = m.ability1Slider.value;
        Scenes.Button("Cast", m.gameObject, m.Ability1Clicked).Click();
        Host.Step();
        Assert.False(m.SA.GetComponent<ShipStats>().Invincible);
        Assert.True(m.ability1Slider.value > v);
    }

    [Theory, InlineData(0, 60), InlineData(1, 48)]
    public void ScrapBarrageFiresFourOrFiveFansOfTwelvePellets(int seed, int pellets)
    {
        var a = Scenes.Abilities(Level());
        Host.Step();
        // Seeding Unity's random generator fixes the number of fans: seed 0 gives 60 pellets, 5
        // fans of 12, and seed 1 gives 48, 4 fans.
        Random.InitState(seed);
        a.CastScrapBarrage();
        Host.StepSeconds(0.5f);
        var z = GameObject.FindGameObjectsWithTag("Bullet").Select(b => Mathf.RoundToInt(b.transform.eulerAngles.z)).ToList();
        Assert.Equal(pellets, z.Count);
        // Each fan has exactly one pellet at 42° and one at 325°, so each count equals pellets /
        // 12.
        Assert.Equal(pellets / 12, z.Count(x => x == 42));
        Assert.Equal(pellets / 12, z.Count(x => x == 325));
    }
}
