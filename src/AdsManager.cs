/*
 * Manages rewarded ads and two daily allowances, one for doubles and one for upgrades, each stored
 * in PlayerPrefs as a count plus a checkpoint tick. Remote settings supply the daily counts and
 * whether ads are enabled. UpdateAdsLeft credits ads for the time passed since each checkpoint,
 * and the TimeUntil methods report the countdown to the next credit. A single instance persists
 * across scene loads.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System;

public class AdsManager : MonoBehaviour {

    /// <summary>
    /// Set by the first Awake; any later duplicate destroys its own object.
    /// </summary>
    public static AdsManager Instance { get; private set; }
    public string AndroidAdsGameID;
    public string IOSAdsGameID;
    public int DailyDouble { get; private set; }
    public int DailyUpgrade { get; private set; }
    public int dailyDoubleDefault = 3; //Default value for daily double ad
    public int dailyUpgradeDefault = 1; //Default value for daily upgrade ad
    readonly string DoubleAdsLeftKey = "DoubleLeft";
    readonly string DoubleAdsTimerTickKey = "DoubleTimerTick";
    readonly string DailyDoubleRemoteKey = "DailyDouble";
    readonly string UpgradeAdsLeftKey = "UpgradeLeft";
    readonly string UpgradeAdsTimerTickKey = "UpgradeTimerTick";
    readonly string DailyUpgradeRemoteKey = "DailyUpgrade";
    public int DoubleAdsLeft
    { 
        get
        { 
            return PlayerPrefs.GetInt(DoubleAdsLeftKey);
        }

        set
        {
            // The checkpoint restarts only when the count drops from full to one below full; while
            // partly spent, the running checkpoint is kept so that earned ads keep accruing from
            // it.
            if (PlayerPrefs.GetInt(DoubleAdsLeftKey) == DailyDouble && value == (DailyDouble - 1))
                PlayerPrefs.SetString(DoubleAdsTimerTickKey, DateTime.UtcNow.Ticks.ToString());
            PlayerPrefs.SetInt(DoubleAdsLeftKey, value);
        }
    }

    public int UpgradeAdsLeft
    {
        get
        {
            return PlayerPrefs.GetInt(UpgradeAdsLeftKey);
        }
        set
        {
            if (PlayerPrefs.GetInt(UpgradeAdsLeftKey) == DailyUpgrade && value == (DailyUpgrade - 1))
                PlayerPrefs.SetString(UpgradeAdsTimerTickKey, DateTime.UtcNow.Ticks.ToString());
            PlayerPrefs.SetInt(UpgradeAdsLeftKey, value);
        }
    }
    public bool IsAdsReady
    {
        get
        {
            // Off Android and iOS the SDK readiness is ignored, but the remote EnableAds flag must
            // still be true.
            return (Advertisement.IsReady() ||
            (Application.platform != RuntimePlatform.Android &&
            Application.platform != RuntimePlatform.IPhonePlayer)) &&
            RemoteSettings.GetBool("EnableAds");
        }
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Debug.Log("Save Manager doesn't exist yet");
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }

        else if (Instance != this)
        {
            Debug.Log("There is more than one game control");
            Destroy(gameObject);
        }
    }

    public void ClearAdsRecord()
    {
        // Zero checkpoints make the next UpdateAdsLeft see a huge elapsed time, so the counts
        // refill to the daily maximums.
        PlayerPrefs.SetString(DoubleAdsTimerTickKey, "0");
        PlayerPrefs.SetString(UpgradeAdsTimerTickKey, "0");
        PlayerPrefs.SetInt(DoubleAdsLeftKey, DailyDouble);
        PlayerPrefs.SetInt(UpgradeAdsLeftKey, DailyUpgrade);
    }

    // Use this for initialization
    void Start () {
        // Daily counts stay zero until remote settings complete, so the countdowns return empty
        // and no ads are credited before then.
        RemoteSettings.Completed += HandleRemoteSettings;
        IntializeAds();
	}

    private void IntializeAds()
    {
        if (!Advertisement.isInitialized)
        {
            Advertisement.Initialize(Application.platform == RuntimePlatform.IPhonePlayer ? IOSAdsGameID : AndroidAdsGameID);
            Debug.Log("Initialize Ads");
        }
    }

    /// <summary>
    /// The update flags and the server response are ignored; every completion re-reads the counts
    /// and credits ads.
    /// </summary>
    void HandleRemoteSettings(bool wasUpdatedFromServer, bool settingsChanged, int serverResponse)
    {
        SetAdsFromRemote();
    }

    void SetAdsFromRemote()
    {
        DailyDouble = RemoteSettings.GetInt(DailyDoubleRemoteKey, dailyDoubleDefault);
        DailyUpgrade = RemoteSettings.GetInt(DailyUpgradeRemoteKey, dailyUpgradeDefault);
        UpdateAdsLeft();
    }

    /// <summary>
    /// Credits one ad per interval of a day divided by the daily count and moves the checkpoint
    /// forward so the leftover time is kept. With DailyDouble 3 (8 h interval) and 20 h elapsed, 2
    /// ads are earned, the count is capped at 3, and the checkpoint becomes now minus 4 h.
    /// </summary>
    public void UpdateAdsLeft()
    {
        DateTime currentTime = DateTime.UtcNow;
        long currentTimeTick = currentTime.Ticks;
        // A missing checkpoint reads as zero ticks, which gives an elapsed time large enough to
        // fill the count.
        long timeFromDoubleAdsCheckpointTick = currentTimeTick - long.Parse(PlayerPrefs.GetString(DoubleAdsTimerTickKey, "0"));
        // With a daily count of zero nothing is earned, so the branch that divides by the count is
        // skipped.
        int doubleAdsEarned = (int)((float)timeFromDoubleAdsCheckpointTick * DailyDouble / TimeSpan.TicksPerDay);
        if (doubleAdsEarned > 0)
        {
            DoubleAdsLeft = Mathf.Min(DoubleAdsLeft + doubleAdsEarned, DailyDouble);
            // The checkpoint moves even when the cap throws earned ads away, so time spent at full
            // is not banked.
            PlayerPrefs.SetString(DoubleAdsTimerTickKey, (currentTimeTick - ((timeFromDoubleAdsCheckpointTick - (doubleAdsEarned * TimeSpan.TicksPerHour * 24 / DailyDouble)))).ToString());
        }
        long timeFromUpgradeAdsCheckpointTick = currentTimeTick - long.Parse(PlayerPrefs.GetString(UpgradeAdsTimerTickKey, "0"));
        int upgradeAdsEarned = (int)(timeFromUpgradeAdsCheckpointTick * DailyUpgrade / TimeSpan.TicksPerHour / 24);
        if (upgradeAdsEarned > 0)
        {
            UpgradeAdsLeft = Mathf.Min(UpgradeAdsLeft + upgradeAdsEarned, DailyUpgrade);
            PlayerPrefs.SetString(UpgradeAdsTimerTickKey, (currentTimeTick - ((timeFromUpgradeAdsCheckpointTick - (upgradeAdsEarned * TimeSpan.TicksPerHour * 24 / DailyUpgrade)))).ToString());
        }
    }

    public string TimeUntilNextDouble(Action onDoubleUpdated = null)
    {
        // With no daily doubles, as before remote settings arrive, none is coming, so no time is
        // shown.
        if (DailyDouble == 0)
            return string.Empty;
        DateTime currentTime = DateTime.UtcNow;
        long currentTimeTick = currentTime.Ticks;
        // Remaining time is one interval minus the time since the checkpoint; a negative value
        // means an ad is due.
        long timeUntilNextDouble = (TimeSpan.TicksPerDay / DailyDouble) - (currentTimeTick - long.Parse(PlayerPrefs.GetString(DoubleAdsTimerTickKey, "0")));
        if (timeUntilNextDouble < 0)
        {
            // Crediting moves the checkpoint, so the remaining time is recomputed from the new
            // value and the caller is notified.
            UpdateAdsLeft();
            timeUntilNextDouble = (TimeSpan.TicksPerDay / DailyDouble) - (currentTimeTick - long.Parse(PlayerPrefs.GetString(DoubleAdsTimerTickKey, "0")));
            if (onDoubleUpdated != null)
                onDoubleUpdated();
        }
        // The hh format shows only the hours part, which is enough because an interval never
        // exceeds a day once the count is at least one.
        return TimeSpan.FromTicks(timeUntilNextDouble).ToString(@"hh\:mm\:ss");
    }

    public string TimeUntilNextUpgrade(Action onUpgradeUpdated = null)
    {
        if (DailyUpgrade == 0)
            return string.Empty;
        DateTime currentTime = DateTime.UtcNow;
        long currentTimeTick = currentTime.Ticks;
        long timeUntilNextUpgrade = (TimeSpan.TicksPerDay / DailyUpgrade) - (currentTimeTick - long.Parse(PlayerPrefs.GetString(UpgradeAdsTimerTickKey, "0")));
        if (timeUntilNextUpgrade < 0)
        {
            UpdateAdsLeft();
            timeUntilNextUpgrade = (TimeSpan.TicksPerDay / DailyUpgrade) - (currentTimeTick - long.Parse(PlayerPrefs.GetString(UpgradeAdsTimerTickKey, "0")));
            if (onUpgradeUpdated != null)
                onUpgradeUpdated();
        }
        return TimeSpan.FromTicks(timeUntilNextUpgrade).ToString(@"hh\:mm\:ss");
    }

    public void ShowAd(Action<ShowResult> callback)
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = callback;

        // Since && binds tighter than ||, this matches IsAdsReady without the remote flag; on
        // non-mobile platforms Show is called regardless.
        if (Advertisement.IsReady() || Application.platform != RuntimePlatform.Android &&
            Application.platform != RuntimePlatform.IPhonePlayer)
        {
            Advertisement.Show(options);
        }
        else
        {
            Debug.Log("Ad not ready");
        }
    }
}
