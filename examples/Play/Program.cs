using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the first level as Unity's player would: loads the level selection, clicks Stage 1 Level
/// 1, and after the intro holds the ship with the mouse and moves it up and down until the level
/// is won, the ship is dead or the time is up.
/// Arguments: [seconds to play at most, default 150] [persistent data folder, default ./play-data]
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture) : 150;
        string folder = Path.GetFullPath(args.Length > 1 ? args[1] : "play-data");
        if (Environment.GetEnvironmentVariable("REMOTE_SETTINGS") == null)
            Environment.SetEnvironmentVariable("REMOTE_SETTINGS", Path.Combine(AppContext.BaseDirectory, "remote-settings.txt"));

        Host.Reset(folder, "", Environment.TickCount);
        Host.RegisterScene("TestingSceneSelection", () => Scenes.Selection());
        EnemySpawner_S1L1 spawner = null;
        Host.RegisterScene("Stage1_Level1", () => spawner = Scenes.Level1());
        SceneManager.LoadScene("TestingSceneSelection");
        Host.Step();
        GameObject.Find("S1Level1").GetComponent<UnityEngine.UI.Button>().Click();

        int frames = 0, maxFrames = (int)(seconds / Host.FrameTime);
        Host.StepSeconds(4.2f);
        var ship = ShipMovement.Instance;
        var stats = ship.GetComponent<ShipStats>();
        Input.SetMouse(Camera.main.WorldToScreenPoint(ship.transform.position), true);
        while (frames++ < maxFrames && !stats.Dead && !InGameMenu.Instance.wonButtonRef.activeSelf)
        {
            Host.Step();
            float y = 3.5f * Mathf.Sin(frames * Host.FrameTime * 0.9f);
            Input.SetMouse(Camera.main.WorldToScreenPoint(new Vector3(-6, y)), true);
        }

        string result = ship.Won ? "won" : stats.Dead ? "lost" : "time up";
        Console.WriteLine($"Result: {result}, wave {spawner.wave}, run currency {InGameMenu.Instance.currencySumThisRun}, " +
            $"saved currency {GameSaveManager.Instance.Currency}, ship health {stats.health:F1}");
    }
}
