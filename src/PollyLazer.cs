/*
 * After an initial delay, repeatedly spawns a charging effect at spawnPoint, then spawns the laser
 * two seconds later. Both are parented to this object so they move with it.
 */
using UnityEngine;
using System.Collections;

public class PollyLazer : MonoBehaviour {

	public GameObject lazer;
	public GameObject charging;
	public GameObject spawnPoint;
	public float intervals;
	public float readyTime;
	private bool ready = false;
	private float timer;
	// Use this for initialization
	void Start () 
	{
		// The timer starts full, so the first charge comes readyTime + intervals seconds after
		// Start.
		timer = intervals;
		StartCoroutine (waitingToReady ());
	}

	IEnumerator waitingToReady()
	{
		yield return new WaitForSeconds (readyTime);
		ready = true;
	}

	// Update is called once per frame
	void Update () 
	{
		if (ready == true) 
		{
			if (timer < 0) 
			{
				GameObject chargeObj = Instantiate (charging, spawnPoint.transform.position, Quaternion.identity);
				chargeObj.transform.parent = transform;
				// The interval timer restarts at once, so if intervals is under two seconds the
				// next charge begins before this laser fires.
				StartCoroutine (fireLazer ());
				timer = intervals;
			} 
			else 
			{
				timer -= 1 * Time.deltaTime;
			}
		}
	}

	IEnumerator fireLazer()
	{
		yield return new WaitForSeconds (2);
		// Uses the spawn point's position when the laser fires, not when charging began.
		GameObject spawnedLazer = Instantiate( lazer, spawnPoint.transform.position, Quaternion.identity);
		spawnedLazer.transform.parent = transform;
	}

}
