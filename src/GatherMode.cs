/*
 * Runs a collect-to-win level: each frame it shows the ship's collected count, and the first time
 * it reaches collectAmount it saves, tells the ship it won, waits two seconds and then pauses time
 * and opens the level-won menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GatherMode : MonoBehaviour 
{
	public int collectAmount;
	public GameObject playerShip;
	private ShipStats myStats;
	public Text GemsCollected;
	public Text MaxToCollect;
	public GameObject WonButton;
	private bool youWon;
	void Start()
	{
		myStats = playerShip.GetComponent<ShipStats> ();
		MaxToCollect.text = collectAmount.ToString ();
	}
	void Update()
	{
		GemsCollected.text = myStats.Collected.ToString ();

		if (myStats.Collected >= collectAmount && youWon == false) {
			StartCoroutine (YouWon ());
			// Set right after the coroutine starts, so the win sequence runs only once.
			youWon = true;
		}
	}

	IEnumerator YouWon()
	{
		GameSaveManager.Instance.Save ();
		playerShip.GetComponent<ShipMovement> ().YouWon ();
		// The wait uses scaled time, so it must come before timeScale is set to 0.
		yield return new WaitForSeconds (2);
		Time.timeScale = 0;
		InGameMenu.Instance.OnLevelWon ();

	}
}
