/*
 * Reusable dialog. OpenConfirmPanel shows the panel, fills its image and texts, and stores three
 * callbacks; OnConfirm, OnCancel and the ad callback each run theirs at most once before hiding
 * the panel. An optional ad section appears only when ads are allowed and AdsManager reports one
 * ready, and it lets the player spend one of UpgradeAdsLeft. When none are left, a coroutine shows
 * a countdown until AdsManager reports the next one, which re-enables the watch button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Advertisements;

public class ConfrimPanel : MonoBehaviour
{
    [SerializeField]
    private Text cancelTextRef;
    [SerializeField]
    private Text confirmTextRef;
    [SerializeField]
    private Text descriptionTextRef;
    [SerializeField]
    private Image imageRef;

    private Action onCanceledAction;
    private Action onConfirmedAction;
    private Action onAdsWatchedAction;

    [SerializeField]
    private Text titleTextRef;

    [SerializeField]
    private GameObject adsPanelRef;
    [SerializeField]
    private Text adsTitleTextRef;
    [SerializeField]
    private GameObject watchAdsButtonRef;

    private bool whetherUpdateTime = true;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OpenConfirmPanel(Sprite image, string title, string description, string confirmText, string cancelText, Action onConfrimed, Action onCanceled, bool allowAds, Action onAdsWatched)
    {
        gameObject.SetActive(true);
        imageRef.sprite = image;
        titleTextRef.text = title;
        descriptionTextRef.text = description;

        confirmTextRef.text = confirmText;
        // A null label hides its whole button (the text's parent), so a panel can show only
        // confirm or only cancel.
        confirmTextRef.transform.parent.gameObject.SetActive(confirmText != null);
        cancelTextRef.text = cancelText;
        cancelTextRef.transform.parent.gameObject.SetActive(cancelText != null);

        this.onConfirmedAction = onConfrimed;
        this.onCanceledAction = onCanceled;
        this.onAdsWatchedAction = onAdsWatched;

        // Enable ads if available.
        if (allowAds && AdsManager.Instance.IsAdsReady)
        {
            adsPanelRef.SetActive(true);
            watchAdsButtonRef.SetActive(AdsManager.Instance.UpgradeAdsLeft > 0);
            if (AdsManager.Instance.UpgradeAdsLeft == 0)
            {
                StartCoroutine(UpdateAdsTimeCoroutine());
            }
        }
        else
        {
            adsPanelRef.SetActive(false);
        }
    }

    public void OnConfirm()
    {
        if (this.onConfirmedAction != null)
        {
            this.onConfirmedAction();
            // Clearing the callback after the call keeps a later confirm from running it again.
            this.onConfirmedAction = null;
        }
        // Deactivating the GameObject also stops the coroutines running on it, including the
        // countdown.
        gameObject.SetActive(false);
    }

    public void OnCancel()
    {
        if (this.onCanceledAction != null)
        {
            this.onCanceledAction();
            this.onCanceledAction = null;
        }
        gameObject.SetActive(false);
    }

    public void WatchAdsToUpgrade()
    {
        AdsManager.Instance.ShowAd(InGameAdsWatchCallback);
    }

    protected void InGameAdsWatchCallback(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Debug.Log("Ads watched.");
            AdsManager.Instance.UpgradeAdsLeft--;
            // Using the last ad hides the button and starts the countdown to the next one.
            if (AdsManager.Instance.UpgradeAdsLeft == 0)
            {
                watchAdsButtonRef.SetActive(false);
                StartCoroutine(UpdateAdsTimeCoroutine());
            }

            if (this.onAdsWatchedAction != null)
            {
                this.onAdsWatchedAction?.Invoke();
                this.onAdsWatchedAction = null;
                gameObject.SetActive(false);
            }
        }
        else
        {
            Debug.Log("Ads watch failed.");
        }
    }

    protected IEnumerator UpdateAdsTimeCoroutine()
    {
        // The flag is reset on every start because OnNextUpgradeNumberUpdated leaves it false.
        whetherUpdateTime = true;
        while (true)
        {
            string time = AdsManager.Instance.TimeUntilNextUpgrade(OnNextUpgradeNumberUpdated);
            if (whetherUpdateTime)
            {
                adsTitleTextRef.text = "下一次: " + time;
            }
            yield return null;
        }
    }

    protected void OnNextUpgradeNumberUpdated()
    {
        // If this runs from inside TimeUntilNextUpgrade, the current countdown step still finishes
        // before its yield. Clearing whetherUpdateTime stops that step from overwriting the ready
        // text set here.
        StopAllCoroutines();
        whetherUpdateTime = false;
        adsTitleTextRef.text = "看广告免费升级!";
        watchAdsButtonRef.SetActive(true);
    }
}
