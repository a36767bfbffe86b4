/*
 * Builds every object that the level selection and Stage 1 Level 1 need from the game's own
 * components, and gives their fields the values a scene would give them. Selection and Level1 are
 * the two scene builders that Program registers. They call the small helpers (Child, Body, Button,
 * Label, Blank) and the prefab builders, each of which makes a new object on every call. The
 * builders share the two layer numbers, and some steps must come in order: Abilities reads the
 * spawn point that Ship set, and Level1 builds the menu before it hands the won panel to the
 * spawner.
 */
using System.Collections.Generic;
using EZCameraShake;
using PriraDor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of a scene: the objects a scene of the game would hold, built from the game's
/// own components with the values a scene would give them, blank sprites and prefabs.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The ship gets PlayerLayer and enemy prefabs get EnemyLayer. EnemyBullet turns PlayerLayer
    /// into the mask 1 &lt;&lt; 8 = 256, so its layerToDamage selects the player's layer and no
    /// other.
    /// </summary>
    public const int PlayerLayer = 8, EnemyLayer = 9;

    public static Sprite Blank(float width = 1, float height = 1) => new Sprite("blank", width, height);

    /// <summary>
    /// The position is set after parenting, as localPosition. So x and y are offsets from the
    /// parent, or world coordinates when parent is null (as for SecondaryFireButton).
    /// </summary>
    public static GameObject Child(string name, GameObject parent, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        // Parenting with worldPositionStays false keeps the new object's local values as they are,
        // instead of converting them to the parent's space.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    public static Text Label(string name, GameObject parent) => Child(name, parent).AddComponent<Text>();

    /// <summary>
    /// The listener runs on a click. For example, Program's Click on the S1Level1 button ends up in
    /// LevelSelection.S1Level1.
    /// </summary>
    public static Button Button(string name, GameObject parent, UnityEngine.Events.UnityAction onClick)
    {
        var button = Child(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Gravity is set to zero so that bodies stay where their scripts move them. For a circle, size
    /// is the diameter: 0.3 gives a radius of 0.15. For a box, size is the side of a square. Any
    /// other collider type keeps its defaults.
    /// </summary>
    public static T Body<T>(GameObject go, float size = 1, bool trigger = false) where T : Collider2D
    {
        go.AddComponent<Rigidbody2D>().gravityScale = 0;
        var col = go.AddComponent<T>();
        if (col is CircleCollider2D circle) circle.radius = size / 2;
        if (col is BoxCollider2D box) box.size = Vector2.one * size;
        col.isTrigger = trigger;
        return col;
    }

    /// <summary>The managers that the first scene holds and that stay across scenes.</summary>
    public static GameSaveManager PersistentManagers()
    {
        new GameObject("AdsManager").AddComponent<AdsManager>();
        var save = new GameObject("GameSaveManager").AddComponent<GameSaveManager>();
        // The upgrade tables are attached to the save manager, which reads them when it works out
        // the current stats.
        save.allUpgrade = Upgrades();
        new GameObject("TCSceneTransitionHelper").AddComponent<TCSceneTransitionHelper>();
        new GameObject("Difficulty").AddComponent<Difficulty>();
        return save;
    }

    public static AllUpgradesContainer Upgrades()
    {
        // Each of the five upgrades gets a six-value table, the same length as the six-entry cost
        // table that Upgrade gives every upgrade. The energy regen table starts at 0.5; the others
        // start at 0.
        var all = ScriptableObject.CreateInstance<AllUpgradesContainer>();
        var health = Upgrade<UpgradeMaxHealth>("Max Health");
        health.addedMaxHealth = new float[] { 0, 10, 20, 30, 40, 50 };
        var armor = Upgrade<UpgradeArmor>("Armor");
        armor.addArmor = new float[] { 0, 0.25f, 0.5f, 0.75f, 1, 1.5f };
        var damage = Upgrade<UpgradeDamage>("Damage");
        damage.addDamage = new float[] { 0, 1, 2, 3, 4, 6 };
        var regen = Upgrade<UpgradeEnergyRegen>("Energy Regen");
        regen.addedEneryRegen = new float[] { 0.5f, 0.75f, 1, 1.25f, 1.5f, 2 };
        var energy = Upgrade<UpgradeTotalEnergy>("Total Energy");
        energy.addedTotalEnergy = new float[] { 0, 2, 4, 6, 8, 10 };
        all.allUpgrades = new List<UpgradeBase> { health, armor, damage, regen, energy };
        return all;
    }

    /// <summary>
    /// Each call creates its own cost array. The costs are free for the first entry, then double
    /// from 100 up to 1600. The description is the name with " upgrade" appended, for example
    /// "Armor upgrade".
    /// </summary>
    static T Upgrade<T>(string name) where T : UpgradeBase
    {
        var upgrade = ScriptableObject.CreateInstance<T>();
        upgrade.upgradeName = name;
        upgrade.upgradeDescription = name + " upgrade";
        upgrade.upgradeImage = Blank();
        upgrade.updatedCosts = new[] { 0, 100, 200, 400, 800, 1600 };
        return upgrade;
    }

    public static Camera Camera()
    {
        // The MainCamera tag is what Camera.main, used by Program, looks for. The z of -10 puts
        // the camera in front of the 2D objects at z = 0.
        var go = new GameObject("Main Camera") { tag = "MainCamera" };
        go.transform.position = new Vector3(0, 0, -10);
        // The shaker goes on the camera object, so a shake moves the camera's local position.
        go.AddComponent<CameraShaker>();
        return go.AddComponent<Camera>();
    }

    /// <summary>The ship with its touch manager and bullet group, as a level holds them.</summary>
    public static ShipAttacking Ship()
    {
        new GameObject("TouchManager").AddComponent<touchManager>();
        new GameObject("BulletGroup");
        // The Player tag and layer 8 are what EnemyBullet's damage mask and other player lookups
        // match against.
        var ship = new GameObject("Ship") { tag = "Player", layer = PlayerLayer };
        ship.transform.position = new Vector3(-5, 0);
        ship.AddComponent<SpriteRenderer>().sprite = Blank(1.5f, 1);
        Body<BoxCollider2D>(ship, 1);
        ship.AddComponent<Animator>();
        // HoldingSpot is a second trigger on the ship. Because of it, ShipStats can see the same
        // gem through two colliders.
        var holdingSpot = Child("HoldingSpot", ship);
        holdingSpot.tag = "HoldingSpot";
        holdingSpot.AddComponent<BoxCollider2D>().isTrigger = true;
        ship.AddComponent<ShipStats>();
        ship.AddComponent<ShipMovement>();
        var attack = ship.AddComponent<ShipAttacking>();
        // All ten weapon spawn points share one child, placed one unit ahead of the ship at local
        // x = 1.
        attack.spawnPos = attack.BasicCannonSpawnPoint = attack.VulcanSpawnPoint = attack.TrishotSpawnPoint =
            attack.BoomerangSpawnPoint = attack.DumbFireSpawnPoint = attack.ParrotLauncherSpawnPoint =
            attack.HeavySpawnPoint = attack.ShieldSpawnPoint = attack.LazerShootPoint = Child("SpawnPoint", ship, 1);
        attack.grouper = Child("Grouper", ship);
        attack.SecondaryFireButton = Child("SecondaryFireButton", null);
        // The three weapons share a single bullet prefab object.
        attack.basicCannonBullet = attack.vulcanBullet = attack.triShotBullet = PlayerBullet();
        attack.basicBulletRate = 5;
        attack.vulcanRepeaterRate = 12;
        attack.trishotBulletRate = 3;
        attack.boomerangBulletRate = 1;
        return attack;
    }

    public static GameObject PlayerBullet()
    {
        var bullet = Host.Prefab("BasicBullet");
        bullet.tag = "Bullet";
        Body<CircleCollider2D>(bullet, 0.3f, true);
        var script = bullet.AddComponent<BulletScript>();
        script.damage = 1;
        script.bulletSpeed = 7;
        // This matches the Enemy tag that Enemy<T> gives every enemy prefab.
        script.tagToCollideWith = new[] { "Enemy" };
        return bullet;
    }

    /// <summary>The in-level menu with its won, fail and pause panels.</summary>
    public static InGameMenu Menu()
    {
        var canvas = new GameObject("Canvas");
        var menu = canvas.AddComponent<InGameMenu>();
        // This is the same scene name that Program registers for the level selection.
        menu.backToMenuScene = "TestingSceneSelection";
        menu.wonButtonRef = Child("WonPanel", canvas);
        menu.restartPanelRef = Child("FailPanel", canvas);
        menu.lowFuelSignRef = Child("LowFuelSign", canvas);
        menu.pausePanelRef = Child("PausePanel", canvas);
        menu.pauseButonRef = Button("PauseButton", canvas, menu.OnPauseClicked).gameObject;
        menu.currencyStatsTextRef = Label("Currency", menu.wonButtonRef);
        menu.doubleCurrencyIconRef = Child("DoubleIcon", menu.wonButtonRef);
        menu.adsPanelRef = Child("AdsPanel", menu.wonButtonRef);
        menu.adsLeftTextRef = Label("AdsLeft", menu.adsPanelRef);
        menu.adsTitleTextRef = Label("AdsTitle", menu.adsPanelRef);
        menu.watchAdsButtonRef = Button("WatchAds", menu.adsPanelRef, menu.WatchAdsToDouble).gameObject;
        menu.currencyStatsFailureTextRef = Label("Currency", menu.restartPanelRef);
        Button("Restart", menu.restartPanelRef, menu.OnRestartClicked);
        Button("Continue", menu.pausePanelRef, menu.OnContinueClicked);
        Button("BackToMenu", menu.pausePanelRef, menu.OnBackToMenuClicked);
        // The panels start hidden. Program's loop stops once wonButtonRef becomes active, so the
        // won panel must begin inactive. Hiding a panel also takes its child buttons and labels
        // out of the hierarchy.
        foreach (var panel in new[] { menu.wonButtonRef, menu.restartPanelRef, menu.lowFuelSignRef, menu.pausePanelRef }) panel.SetActive(false);
        return menu;
    }

    public static GameObject Effect(string name, float seconds = 0.5f)
    {
        // Each call makes a new prefab, so every enemy type gets its own Explosion object.
        var effect = Host.Prefab(name);
        effect.AddComponent<DeathAfterTime>().time = seconds;
        return effect;
    }

    public static EnemyBulletRegular EnemyBullet()
    {
        var bullet = Host.Prefab("EnemyBullet");
        bullet.tag = "EnemyBullet";
        Body<CircleCollider2D>(bullet, 0.3f, true);
        var script = bullet.AddComponent<EnemyBulletRegular>();
        script.damage = 5;
        script.defaultSpeed = 6;
        script.layerToDamage = 1 << PlayerLayer;
        return script;
    }

    /// <summary>
    /// This is the setup shared by every enemy prefab: the Enemy tag that player bullets look for,
    /// EnemyLayer, a blank sprite, and a circle body one unit across. damageSprite is the enemy's
    /// own renderer. The caller supplies worth, health and speed; FlyingFish passes 10, 3 and 2.
    /// </summary>
    static T Enemy<T>(string name, string type, int worth, float health, float speed) where T : Enemy
    {
        var prefab = Host.Prefab(name);
        prefab.tag = "Enemy";
        prefab.layer = EnemyLayer;
        var sprite = prefab.AddComponent<SpriteRenderer>();
        sprite.sprite = Blank();
        Body<CircleCollider2D>(prefab, 1);
        var enemy = prefab.AddComponent<T>();
        enemy.enemyType = type;
        enemy.Worth = worth;
        enemy.health = health;
        enemy.speed = speed;
        enemy.damage = 5;
        enemy.rateOfSpawningHealthpickup = 5;
        enemy.damageSprite = sprite;
        enemy.damageColor = Color.red;
        enemy.deathEffect = Effect("Explosion");
        return enemy;
    }

    public static FlyingFishFighter FlyingFish()
    {
        var fish = Enemy<FlyingFishFighter>("FlyingFishFighter", "FlyingFish", 10, 3, 2);
        // Each enemy type gets its own bullet prefab with damage 5 and speed 6.
        fish.bulletPref = EnemyBullet();
        fish.circlingRadius = 2;
        // The fish circles with radius 2 around (4, 0), which is right of the ship's start at x =
        // -5.
        fish.circlingCenter = new Vector2(4, 0);
        fish.shootInvervalRange = new Vector2(1.5f, 2.5f);
        fish.timeOnScreen = 12;
        return fish;
    }

    /// <summary>The health pickup that enemies drop, registered as Resources/HealthPickup.</summary>
    public static healthPickup HealthPickup()
    {
        var prefab = Host.Prefab("HealthPickup");
        Body<CircleCollider2D>(prefab, 0.5f, true);
        var pickup = prefab.AddComponent<healthPickup>();
        // On pickup, ShipStats adds these 10 points but caps the result at the save's current
        // maximum health.
        pickup.healthGiven = 10;
        pickup.speed = 60;
        Host.RegisterResource("HealthPickup", prefab);
        return pickup;
    }

    public static HetpackScalawag Jetpack()
    {
        var jetpack = Enemy<HetpackScalawag>("HetpackScalawag", "Jetpack", 5, 2, 1);
        jetpack.bulletPref = EnemyBullet();
        jetpack.bulletNumPerShoot = 3;
        jetpack.shootTimes = 2;
        jetpack.xPositionRange = new Vector2(2, 6);
        jetpack.moveToXSpeed = 2;
        jetpack.increasingSpeedAmount = 2;
        jetpack.mySprite = Child("Sprite", jetpack.gameObject);
        jetpack.mySprite.AddComponent<Animator>();
        // The shoot position is half a unit left of the enemy, on the side that faces the ship.
        jetpack.shootPosition = Child("ShootPosition", jetpack.gameObject, -0.5f).transform;
        return jetpack;
    }

    /// <summary>The trigger left of the screen that removes enemies and their bullets.</summary>
    public static void BackCollider()
    {
        var back = new GameObject("BackCollider") { tag = "BackCollider" };
        back.transform.position = new Vector3(-13, 0);
        // The box spans x from -14 to -12 and y from -15 to 15, left of both the ship's start at
        // -5 and the x of -6 that Program steers it to.
        back.AddComponent<BoxCollider2D>().size = new Vector2(2, 30);
        back.GetComponent<BoxCollider2D>().isTrigger = true;
        back.AddComponent<backCollider>();
    }

    /// <summary>The health, energy and fuel bars.</summary>
    public static void Hud()
    {
        var hud = new GameObject("HUD");
        // The sliders' maxima are 100 for health, 14 for energy and 100 for fuel.
        hud.AddComponent<HealthManager>().healthSlider = Bar("HealthBar", hud, 100);
        hud.AddComponent<EnergyManager>().energySlider = Bar("EnergyBar", hud, 14);
        hud.AddComponent<FuelManager>().fuelSlider = Bar("FuelBar", hud, 100);
    }

    static Slider Bar(string name, GameObject parent, float max)
    {
        var slider = Child(name, parent).AddComponent<Slider>();
        slider.maxValue = max;
        return slider;
    }

    /// <summary>The ship's abilities: the Polly Bomb dash with its fire effect, and the Scrap
    /// Barrage pellets.</summary>
    public static ShipAbilities Abilities(ShipAttacking ship)
    {
        // This must run after Ship, because spawnPos is only set there. The ShotgunPellet is a
        // separate PlayerBullet prefab, not the one the cannons share.
        var abilities = ship.gameObject.AddComponent<ShipAbilities>();
        // The fire effect sits one unit behind the ship and starts inactive.
        abilities.FireEffect = Child("FireEffect", ship.gameObject, -1);
        abilities.FireEffect.AddComponent<ParticleSystem>();
        abilities.FireEffect.SetActive(false);
        abilities.spawnPoint = ship.spawnPos;
        abilities.ShotgunPellet = PlayerBullet();
        abilities.distanceToLaunch = 6;
        abilities.launchSpeed = 20;
        abilities.returnSpeed = 10;
        return abilities;
    }

    /// <summary>The level selection: the persistent managers and the Stage 1 Level 1 button.</summary>
    public static Button Selection()
    {
        // The camera is built first, then the managers, then the button. The button's name is what
        // Program's GameObject.Find("S1Level1") finds.
        Camera();
        PersistentManagers();
        var selection = new GameObject("LevelSelection").AddComponent<LevelSelection>();
        return Button("S1Level1", selection.gameObject, selection.S1Level1);
    }

    /// <summary>Stage 1 Level 1: the ship, its HUD and menu, and the scripted five-wave spawner.</summary>
    public static EnemySpawner_S1L1 Level1()
    {
        // The order matters here. Ship must come before Abilities. Menu must come before the
        // spawner, which takes wonButtonRef. The HealthPickup resource is registered before any
        // enemy exists to drop one.
        Camera();
        Abilities(Ship());
        Hud();
        var menu = Menu();
        BackCollider();
        HealthPickup();
        var spawner = new GameObject("EnemySpawner").AddComponent<EnemySpawner_S1L1>();
        // The spawner sits at x = 11, right of the area the ship moves in.
        spawner.transform.position = new Vector3(11, 0);
        // The timings add up: a first wave of 12 plus four intervals of 12 equals totalLevelTime
        // 60 across the five waves. Program reports spawner.wave at the end.
        spawner.wave = 1;
        spawner.TotalWaves = 5;
        spawner.JetPack = Jetpack().gameObject;
        spawner.spawnAmount = 1;
        spawner.spawnTime = 3;
        spawner.spawnTimeW2 = 2;
        spawner.FlyingFishFighter = FlyingFish().gameObject;
        spawner.spawnAmountFlyingFish = 1;
        spawner.spawnTimeFlyingFish = 4;
        spawner.spawnTimeFlyingFishW2 = 3;
        spawner.wave1Time = 12;
        spawner.waveIntervals = 12;
        spawner.totalLevelTime = 60;
        spawner.WonButton = menu.wonButtonRef;
        return spawner;
    }
}
