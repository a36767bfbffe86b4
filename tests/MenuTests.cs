/*
 * Menu, scene-navigation and save behaviour are checked by building scenes in the stepped host and
 * reading UI text, time scale, scene loads and persisted values back. MenuTest supplies the shared
 * pieces. Remote writes a settings file and points REMOTE_SETTINGS at it. Scene registers builders
 * that log every load into `loaded`. Restart rebuilds the persistent managers over the same
 * folder, so files written earlier are read again. PastRun plants ad timers in PlayerPrefs, and
 * Won plays a level through to its won panel. Remote is called before the managers are built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using PriraDor;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public abstract class MenuTest : GameTest
{
    /// <summary>
    /// There is one list per test instance, appended on every scene build, so a scene loaded twice
    /// appears twice. Assertions compare it in load order.
    /// </summary>
    protected readonly List<string> loaded = new List<string>();

    protected void Remote(string lines)
    {
        File.WriteAllText(folder + "/remote", lines);
        Environment.SetEnvironmentVariable("REMOTE_SETTINGS", folder + "/remote");
    }

    protected static void Click(string name) => GameObject.Find(name).GetComponent<Button>().Click();

    /// <summary>
    /// The builder runs on every load of the name, reloads included. It records the name and adds a
    /// fresh Transition object before the caller's content.
    /// </summary>
    protected void Scene(string name, Action build = null) => Host.RegisterScene(name, () =>
    {
        loaded.Add(name);
        new GameObject("Transition").AddComponent<TCSceneTransitionHelper>();
        build?.Invoke();
    });

    protected GameSaveManager Restart()
    {
        // Reusing `folder` keeps save.dat, save.backup and playerprefs.txt from earlier runs,
        // which is what the save tests read back.
        Host.Reset(folder);
        var save = PersistentManagers();
        Host.Step(2);
        return save;
    }

    // A past run that left no ads, timed hours ago; then a reset.
    protected void PastRun(double doubleHours, double upgradeHours)
    {
        Restart();
        foreach (var (ad, hours) in new[] { ("Double", doubleHours), ("Upgrade", upgradeHours) })
        {
            // Both "Double" and "Upgrade" are left at zero. The timer tick is now minus the given
            // hours, so 30 hours subtracts 30 × 36,000,000,000 ticks, stored as a decimal string.
            PlayerPrefs.SetInt(ad + "Left", 0);
            PlayerPrefs.SetString(ad + "TimerTick", (DateTime.UtcNow.Ticks - (long)(hours * TimeSpan.TicksPerHour)).ToString());
        }
        Host.Reset(folder);
    }

    protected static void Waves(float seconds) =>
        new GameObject("WaveManager").AddComponent<WaveManager>().waves.Add(new WaveManager.Wave { waveLength = seconds });

    // A level whose ship shoots a foe worth 30, to the won panel.
    protected static InGameMenu Won()
    {
        var ship = Level();
        // The Enemy tag and a collider body at x = 3 put the foe where the ship's shots reach it.
        // With 1 health, one hit kills it, and it is worth 30.
        var foe = new GameObject("Foe") { tag = "Enemy" };
        foe.transform.position = new Vector3(3, 0);
        Body<CircleCollider2D>(foe);
        var enemy = foe.AddComponent<Enemy>();
        (enemy.Worth, enemy.health, enemy.damageSprite) = (30, 1, foe.AddComponent<SpriteRenderer>());
        Waves(6);
        Grab(ship);
        Assert.True(Host.StepUntil(() => InGameMenu.Instance.wonButtonRef.activeSelf, 600));
        return InGameMenu.Instance;
    }
}

public class MenuTests : MenuTest
{
    [Fact]
    public void AWatchedAdDoublesTheRun()
    {
        Remote("EnableAds=true");
        var menu = Won();
        string Shown() => $"{Time.timeScale} {menu.currencyStatsTextRef.text} {menu.adsLeftTextRef.text} " +
            $"{menu.watchAdsButtonRef.activeSelf} {menu.doubleCurrencyIconRef.activeSelf} {GameSaveManager.Instance.Currency}";
        // After the win, time is stopped, 30 was earned this run and 3 of 3 ads remain. The saved
        // currency is 130, the earned 30 on top of 100.
        Assert.Equal("0 30 3/3 True False 130", Shown());
        Advertisement.SetNextResult(ShowResult.Skipped);
        Click("WatchAds");
        Assert.Equal("0 30 3/3 True False 130", Shown());
        // Only one skip was set up, so this click pays out. One ad is spent, the button hides, the
        // double icon shows and another 30 is added: 130 + 30 = 160.
        Click("WatchAds");
        Assert.Equal("0 30 2/3 False True 160", Shown());
        Assert.StartsWith("07:59:5", AdsManager.Instance.TimeUntilNextDouble());
        Assert.Equal(160, Restart().Currency);
    }

    [Fact]
    public void PauseRestartNextAndBack()
    {
        // Each level scene builds a playable level with a six-second wave and three buttons:
        // Restart under the pause panel, and Next and Again on the canvas.
        foreach (var name in new[] { "Stage1_Level1", "Stage1_Level2", "Stage1_Level3" })
            Scene(name, () =>
            {
                Level();
                Waves(6);
                var menu = GameObject.Find("Canvas").GetComponent<InGameMenu>();
                Button("Restart", menu.pausePanelRef, menu.OnRestartClicked);
                Button("Next", menu.gameObject, menu.gameObject.AddComponent<MenuButtons>().NextLevel);
                Button("Again", menu.gameObject, menu.GetComponent<MenuButtons>().RestartGame);
            });
        Scene("TestingSceneSelection");
        PersistentManagers();
        Host.Step();
        var ads = AdsManager.Instance;
        SceneManager.LoadScene("Stage1_Level1");
        Host.Step();
        var menu = InGameMenu.Instance;
        string Shown() => $"{menu.pausePanelRef.activeSelf} {menu.pauseButonRef.activeSelf} {Time.timeScale}";
        Click("PauseButton");
        Assert.Equal("True False 0", Shown());
        Click("Continue");
        Assert.Equal("False True 1", Shown());
        var times = new List<float>();
        // The click order traces the loads. Restart reloads Level1, two Nexts reach Level2 and
        // Level3, and the third Next on Level3 loads nothing. Again reloads Level3, and BackToMenu
        // goes to the selection scene.
        foreach (var b in new[] { "PauseButton", "Restart", "Next", "Next", "Next", "Again", "PauseButton", "BackToMenu" })
        {
            // Next is offered once the level is won, with time stopped behind the won panel.
            if (b == "Next") Assert.True(Host.StepUntil(() => InGameMenu.Instance.wonButtonRef.activeSelf && Time.timeScale == 0, 3000));
            Click(b);
            Host.Step();
            if (b == "Next") { Host.StepSeconds(4.1f); times.Add(Time.timeScale); }
        }
        // Each next level runs: its intro ends with no finger down, slowing time to a quarter. The last has no next.
        Assert.Equal(new[] { 0.25f, 0.25f, 1f }, times);
        // Six loads arrive in the traced order, and time is back to 1 after leaving for the menu.
        Assert.Equal("Stage1_Level1 Stage1_Level1 Stage1_Level2 Stage1_Level3 Stage1_Level3 TestingSceneSelection 1", string.Join(" ", loaded) + " " + Time.timeScale);
        Assert.Same(ads, AdsManager.Instance);
    }

    [Fact]
    public void RefillsKeepThePartialIntervalToTheNext()
    {
        Remote("EnableAds=true");
        PersistentManagers();
        Host.Step();
        // Before remote settings arrive no ad is counted, so no countdown is shown.
        Assert.Equal("", AdsManager.Instance.TimeUntilNextDouble() + AdsManager.Instance.TimeUntilNextUpgrade());
        // The double timer is 5 s short of 16 hours and the upgrade timer is 30 hours old, with no
        // ads left for either.
        PastRun(16 - 5 / 3600.0, 30);
        var menu = Won();
        // 30 hours gives back one upgrade ad. The countdown of about 18 hours fits a 24-hour
        // spacing, 48 − 30 = 18, with the time past the refill kept.
        Assert.Equal(1, AdsManager.Instance.UpgradeAdsLeft);
        Assert.StartsWith("17:59:5", AdsManager.Instance.TimeUntilNextUpgrade());
        string Shown() => $"{menu.adsTitleTextRef.text} {menu.adsLeftTextRef.text} {menu.watchAdsButtonRef.activeSelf}";
        // Double ads follow the eight-hour spacing the first test's 07:59:5 countdown shows. 16 h
        // − 5 s covers one refill, so 1 of 3 shows, with the next refill 5 s away.
        Assert.Equal(" 1/3 True", Shown());
        Click("WatchAds");
        Assert.Matches("^Next Ads: 00:00:0. 0/3 False$", Shown());
        // The timers are kept in UtcNow ticks, so real time must pass; stepping frames alone would
        // not reach the refill.
        Thread.Sleep(5000);
        Host.Step();
        // The refill arrives 5 s later, not eight hours after the watch, so the partial interval
        // was kept.
        Assert.Equal("Watch Ad to double it! 1/3 True", Shown());
    }
}

public class NavigationTests : MenuTest
{
    /// <summary>
    /// Makes a Music-tagged prefab that survives loads, plus a LoadBGMusic pointing at it, as the
    /// logo, selection and level scenes each do.
    /// </summary>
    static void Music()
    {
        var music = Host.Prefab("Menu_BG_Music");
        music.tag = "Music";
        music.AddComponent<DontDestroyOnLoad>();
        new GameObject("Music").AddComponent<LoadBGMusic>().Music = music;
    }

    [Fact]
    public void LogoToSelectionWhereWonLevelsOpen()
    {
        Scene("TestingSceneSelection", () =>
        {
            var sel = new GameObject("LevelSelection").AddComponent<LevelSelection>();
            // L1 loads through S1Level1, and its button holds Section1Level1. L2 loads through
            // S1Level2 and holds Stage1_Level1. The later clicks show L2 opening only once that
            // level is won.
            foreach (var (name, level, load) in new (string, string, UnityAction)[] { ("L1", "Section1Level1", sel.S1Level1), ("L2", "Stage1_Level1", sel.S1Level2) })
            {
                var button = Button(name, sel.gameObject, load).gameObject;
                button.AddComponent<Image>();
                button.AddComponent<levelSelectButton>().myLevel = level;
            }
            var fade = new GameObject("Fade").AddComponent<CanvasGroup>();
            (fade.alpha, fade.interactable) = (0, false);
            fade.gameObject.AddComponent<FadeUI>();
            Music();
        });
        Scene("Stage1_Level2");
        Scene("Stage1_Level1", () =>
        {
            Level();
            Waves(0.5f);
            Music();
            var menu = new GameObject("MenuButtons").AddComponent<MenuButtons>();
            Button("Won", menu.gameObject, menu.WonButton);
        });
        PersistentManagers();
        Music();
        var logo = new GameObject("Logo").AddComponent<SpriteRenderer>();
        logo.color = Color.clear;
        var fadeInOut = logo.gameObject.AddComponent<LogoFadeinOut>();
        fadeInOut.fadeSpeed = fadeInOut.stayTime = 1;
        Host.StepSeconds(0.5f);
        Assert.InRange(logo.color.a, 0.4f, 0.6f);
        Host.StepSeconds(3);
        // At 3.5 s the logo is fading out and no scene has loaded yet. The selection scene must
        // follow within 120 frames.
        Assert.True(logo.color.a < 1 && !loaded.Any());
        Assert.True(Host.StepUntil(() => loaded.Any(), 120));
        var tune = GameObject.FindGameObjectWithTag("Music");
        Host.StepSeconds(2);
        var fade = GameObject.Find("Fade").GetComponent<CanvasGroup>();
        Assert.True(fade.alpha > 0 && fade.alpha < 1 && !fade.interactable);
        Host.StepSeconds(1.2f);
        Assert.True(fade.alpha == 1 && fade.interactable);
        // The selection scene's own Music call still leaves a single Music object, the one found
        // on arrival.
        Assert.Equal(tune, GameObject.FindGameObjectsWithTag("Music").Single());
        // L2 loads nothing yet, and L1 loads Stage1_Level1. After that, no Music-tagged object
        // remains, even though the level's build makes one.
        Click("L2"); Click("L1");
        Host.Step();
        Assert.Empty(GameObject.FindGameObjectsWithTag("Music"));
        Assert.True(Host.StepUntil(() => InGameMenu.Instance.wonButtonRef.activeSelf, 300));
        Assert.False(InGameMenu.Instance.adsPanelRef.activeSelf);
        Click("Won");
        Host.Step();
        Click("L2");
        Assert.Equal(new[] { "TestingSceneSelection", "Stage1_Level1", "TestingSceneSelection", "Stage1_Level2" }, loaded);
    }

    [Fact]
    public void LevelButtonsLoadAndWeaponPicksEquip()
    {
        PersistentManagers();
        var sel = new GameObject("LevelSelection").AddComponent<LevelSelection>();
        Button("Boomerang", sel.gameObject, sel.Boomerang);
        Button("Heavy", sel.gameObject, sel.HeavyCannon);
        Host.Step(2);
        Click("Boomerang"); Click("Heavy");
        // These are twenty names in the order of the actions below. i = 0..8 gives Stage1_Level1
        // to Stage3_Level3 (i = 4 → Stage2_Level2), and i = 9..11 gives Stage1_Gather to
        // Stage3_Gather. The bosses, endless and escape scenes follow.
        var scenes = Enumerable.Range(0, 12).Select(i => i < 9 ? $"Stage{i / 3 + 1}_Level{i % 3 + 1}" : $"Stage{i - 8}_Gather").Concat(new[] {
            "Stage1_Boss_Pete", "Stage2_Boss_Smellz", "Stage3_Boss_Polly", "Stage1EndlessMode", "Stage3EndlessMode", "Stage1_Escape", "Stage2_Escape", "Stage3_Escape" }).ToList();
        for (int i = 0; i < scenes.Count; i++, sel = new GameObject("LevelSelection").AddComponent<LevelSelection>())
        {
            Scene(scenes[i], ShopTests.Guns);
            Button("Go", sel.gameObject, new UnityAction[] { sel.S1Level1, sel.S1Level2, sel.S1Level3, sel.S2Level1, sel.S2Level2, sel.S2Level3,
                sel.S3Level1, sel.S3Level2, sel.S3Level3, sel.S1Gather, sel.S2Gather, sel.S3Gather, sel.S1Boss, sel.S2Boss, sel.S3Boss,
                sel.S1Endless, sel.S3Endless, sel.S1Escape, sel.S2Escape, sel.S3Escape }[i]).Click();
            Assert.Equal(scenes[i], SceneManager.GetActiveScene().name);
        }
        Host.Step();
        Assert.Equal(new[] { "boomer", "heavyCannon" }, ShopTests.Shown());
    }

    [Fact]
    public void SpritesAndButtonsLoadUnlessGuiUp()
    {
        Scene("Hub", () =>
        {
            var shop = new GameObject("Shop");
            shop.AddComponent<Button>();
            shop.AddComponent<ButtonEvent>().Scene = "Shop";
        });
        Scene("Shop");
        Scene("Map");
        PersistentManagers();
        Camera();
        var door = new GameObject("Door");
        door.AddComponent<BoxCollider2D>();
        door.AddComponent<ButtonEvent>().Scene = "Hub";
        Host.Step();
        // Pressing and releasing on the door at the origin loads nothing while GUIup is true. With
        // it false, the pass loads Hub, which is why `loaded` is checked empty only at the start
        // of each pass.
        foreach (var gui in new[] { true, false })
        {
            Difficulty.Instance.GUIup = gui;
            Assert.Empty(loaded);
            Mouse(Vector3.zero);
            Host.Step();
            Mouse(Vector3.zero, false);
            Host.Step(2);
        }
        Click("Shop");
        var sign = new GameObject("Sign").AddComponent<ClickableSprite>();
        // ChangeScaleTo sets 2 and ChangeScale adds 0.2 to it, giving 2.2 on every axis.
        sign.ChangeScaleTo(2);
        sign.ChangeScale(0.2f);
        Assert.True(sign.transform.localScale == Vector3.one * 2.2f);
        sign.TransitToScene("Map");
        Assert.Equal("Hub Shop Map", string.Join(" ", loaded));
    }
}

public class SaveTests : MenuTest
{
    [Fact]
    public void FirstRunAdsAreFullAndTheRecordLasts()
    {
        Remote("DailyDouble=5\nDailyUpgrade=2");
        var save = Restart();
        // A first run writes save.backup and fills both ad counts to the remote daily values, 5
        // and 2.
        Assert.Equal((true, 5, 2, 5, 2), (File.Exists(folder + "/save.backup"), AdsManager.Instance.DailyDouble, AdsManager.Instance.DailyUpgrade,
            AdsManager.Instance.DoubleAdsLeft, AdsManager.Instance.UpgradeAdsLeft));
        save.SetUpgradeLevel("Armor", 2);
        save.SetUpdateUnlocked("Tri Shot", true);
        save.SetLevelUnlocked("Stage1_Level2", true);
        save.addCurrency = true;
        Host.Step();
        Scene("Next");
        // A scene change comes between the edits and the reset. The reset then reads back 10100
        // currency, the upgrade, both unlocks and the derived armor and regen values.
        SceneManager.LoadScene("Next");
        save = Restart();
        Assert.Equal((10100, 2, 1.5f, 0.5f), (save.Currency, save.GetUpgradeLevel("Armor"), save.CurrentArmor, save.CurrentEnergyRegen));
        Assert.True(save.IsUpdateUnlocked("Tri Shot") && save.IsLevelUnlocked("Stage1_Level2") && !save.IsLevelUnlocked("Stage1_Level3"));
    }

    [Fact]
    public void AFirstRunOrAClearWipesIt()
    {
        Restart().SetUpgradeLevel("Armor", 2);
        File.Delete(folder + "/playerprefs.txt");
        Assert.Equal(0, Restart().GetUpgradeLevel("Armor"));
        PastRun(1, 1);
        var save = Restart();
        save.SetUpgradeLevel("Armor", 2);
        // PastRun left both ad counts at zero. After clearRecord and one step, the upgrade is
        // wiped and the counts are back at 3 and 1.
        save.clearRecord = true;
        Host.Step();
        Assert.Equal((0, 3, 1), (save.GetUpgradeLevel("Armor"), AdsManager.Instance.DoubleAdsLeft, AdsManager.Instance.UpgradeAdsLeft));
    }

    [Theory]
    [InlineData("corrupt", "", 2)]
    [InlineData("corrupt", null, 0)]
    [InlineData("corrupt", "corrupt", 0)]
    [InlineData(null, "", 2)]
    [InlineData(null, null, 0)]
    public void ABadSaveFallsBack(string content, string backup, int level)
    {
        Restart().SetUpgradeLevel("Armor", 2);
        Restart();
        File.Delete(folder + "/save.dat");
        if (content != null) File.WriteAllText(folder + "/save.dat", content);
        // An empty backup argument leaves the backup as written, null deletes it, and any other
        // text replaces it.
        if (backup == null) File.Delete(folder + "/save.backup");
        else if (backup != "") File.WriteAllText(folder + "/save.backup", backup);
        // Only an intact backup restores level 2, as in ("corrupt", "", 2) and (null, "", 2). A
        // missing or corrupt backup gives 0.
        Assert.Equal(level, Restart().GetUpgradeLevel("Armor"));
        // An error is logged only when save.dat exists but is corrupt; a missing file logs none.
        Assert.Equal(content != null, Host.Errors.Any());
    }

    [Theory]
    [InlineData("zh-CN", "CH")]
    [InlineData("en-US", "EN")]
    public void LanguageFromTheSystem(string culture, string language)
    {
        var was = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        // CurrentUICulture belongs to the thread, so the old value is put back for whatever runs
        // after.
        try { Assert.Equal(language, Restart().GetLanguage()); }
        finally { CultureInfo.CurrentUICulture = was; }
    }
}
