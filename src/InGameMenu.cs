using System.Collections;
using System.Collections.Generic;
using PriraDor;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InGameMenu : MonoBehaviour
{
	public GameObject wonButtonRef;
	public GameObject restartPanelRef;
	public GameObject lowFuelSignRef;
	public GameObject pausePanelRef;

	public GameObject pauseButonRef;

	public Text currencyStatsTextRef;
	public Text currencyStatsFailureTextRef;
	public GameObject doubleCurrencyIconRef;


	public GameObject adsPanelRef;
	public Text adsLeftTextRef;
	public Text adsTitleTextRef;
	public GameObject watchAdsButtonRef;

	public int currencySumThisRun;

	public string backToMenuScene;

	// Static singleton instance
	public static InGameMenu Instance
	{ get; private set; }

	// Flag if update 'Next ads' or not
	private bool whetherUpdateTime = true;

	void Awake()
	{
		// The last InGameMenu to run Awake becomes Instance; nothing stops a second one from
		// replacing it.
		Instance = this;
	}

	public void OnPauseClicked()
	{
		pausePanelRef.SetActive(true);
		// A time scale of zero freezes anything driven by scaled time until it is set back to 1 on
		// continue, restart or back-to-menu.
		Time.timeScale = 0.0f;
		pauseButonRef.SetActive(false);
	}

	public void OnContinueClicked()
	{
		pausePanelRef.SetActive(false);
		pauseButonRef.SetActive(true);
		Time.timeScale = 1.0f;
	}

	public void OnBackToMenuClicked()
	{
		// Reset before loading so the next scene does not start frozen when leaving from the pause
		// panel.
		Time.timeScale = 1.0f;
		TCSceneTransitionHelper.Instance.StartLoadingScene(backToMenuScene);
        ShipMovement.Instance.enabled = false;
        // GameObject.Find only sees active objects, so this throws if "TouchManager" is missing or
        // already inactive.
        GameObject.Find("TouchManager").GetComponent<touchManager>().gameObject.SetActive(false);
        ShipMovement.Instance.gameObject.SetActive(false);

    }

	public void OnRestartClicked()
	{
		Time.timeScale = 1.0f;
		TCSceneTransitionHelper.Instance.StartLoadingScene(SceneManager.GetActiveScene().name);
	}

	public void OnLevelWon(){
		// Show WON panel
		this.wonButtonRef.SetActive (true);
		// Show WON currencies
		this.currencyStatsTextRef.text = this.currencySumThisRun.ToString();
		// Hide double icon
		this.doubleCurrencyIconRef.SetActive (false);
		// Show pause button
		this.pauseButonRef.SetActive (true);

		// Show ads panel stuff
		if (AdsManager.Instance.IsAdsReady == true) {
			// Show ads panel
			this.adsPanelRef.SetActive (true);
			// Show ads left
			this.adsLeftTextRef.text = AdsManager.Instance.DoubleAdsLeft.ToString() + "/" + AdsManager.Instance.DailyDouble.ToString();
			// Show whether ads is ready
			this.watchAdsButtonRef.SetActive ((AdsManager.Instance.DoubleAdsLeft > 0));
			// If there is no ads, start countdown to next
			if(AdsManager.Instance.DoubleAdsLeft == 0){
				// The countdown only runs once the daily doubles are used up.
				StartCoroutine (UpdateAdsTimeCoroutine ());
			}

		} 
		else {
			// Hide ads panel
			this.adsPanelRef.SetActive (false);
		}

	}

	public void ShowGameFailPanel(){
		// Hide pause button
		this.pauseButonRef.SetActive (false);
		// Show  panel
		this.restartPanelRef.SetActive (true);
		// Show  currencies
		this.currencyStatsFailureTextRef.text = this.currencySumThisRun.ToString();
	}

	public void WatchAdsToDouble(){
		AdsManager.Instance.ShowAd (InGameAdsWatchCallback);
	}

	// Ad callback
	protected void InGameAdsWatchCallback(ShowResult result){
		// Any result other than Finished, such as a skipped ad, grants nothing and leaves the
		// counter as it is.
		if (result == ShowResult.Finished) {
			Debug.Log ("Ads watched.");
			// Decrement before the zero check so that using the last ad starts the countdown.
			AdsManager.Instance.DoubleAdsLeft --;
			// Show ads left
			this.adsLeftTextRef.text = AdsManager.Instance.DoubleAdsLeft.ToString() + "/" + AdsManager.Instance.DailyDouble.ToString();
			// Hide the try again ads button
			this.watchAdsButtonRef.SetActive (false);
			// Start the next ads countdown
			if(AdsManager.Instance.DoubleAdsLeft == 0){
				StartCoroutine (UpdateAdsTimeCoroutine ());
			}

			// Double currency earned
			GameSaveManager.Instance.Currency += currencySumThisRun;
			// Show double icon
			this.doubleCurrencyIconRef.SetActive (true);

			// Save the game
			GameSaveManager.Instance.Save ();
		} 
		else {
			Debug.Log ("Ads watch failed.");
		}
	}

	// Coroutine to constantly update the time left until the next ads
	protected IEnumerator UpdateAdsTimeCoroutine(){
		// Reset here because OnNextDoubleNumberUpdated sets this to false.
		this.whetherUpdateTime = true;
		while (true) {
			// Get time
			string time = AdsManager.Instance.TimeUntilNextDouble(OnNextDoubleNumberUpdated);
			if (this.whetherUpdateTime) {
				// Set (but not permanent) the ads default message
				this.adsTitleTextRef.text = "Next Ads: " + time;
			} 

			// Yield to let the game finish other works
			yield return null;
		}
	}

	// Callback when the next double number is refreshed
	protected void OnNextDoubleNumberUpdated(){
		// Stops every coroutine on this component, including the countdown loop.
		StopAllCoroutines ();
		this.whetherUpdateTime = false;
		// Set back the ads message
		this.adsTitleTextRef.text = "Watch Ad to double it!";

		// Show ads left
		this.adsLeftTextRef.text = AdsManager.Instance.DoubleAdsLeft.ToString() + "/" + AdsManager.Instance.DailyDouble.ToString();
		// Show the ads button
		this.watchAdsButtonRef.SetActive (true);
	}



}
