/*
 * Runs a timed level of enemy waves and then triggers the win. Update advances a wave counter on
 * timers and, for each wave, drives the jetpack countdown, the flying fish countdown or both. Each
 * countdown waits, then spawns a burst, then reloads from its calc value. Waves 2, 4 and 5 swap
 * the countdown lengths once, guarded by the changedState flags. A wave value other than 1 to 5
 * calls the ship's win routine, then pauses time and shows the win button two seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemySpawner_S1L1: MonoBehaviour
{
	/// <summary>
	/// The calc fields hold the value each countdown reloads to, and spawnTimeOrg keeps the first
	/// jetpack delay so wave 4 can go back to it.
	/// </summary>
	private void Start()
	{
		this.calcTimeJetPack = this.spawnTime;
		this.spawnTimeOrg = this.spawnTime;
		this.orgSpawnAmt = this.spawnAmount;

		this.calcTimeFlyingFish = this.spawnTimeFlyingFish;
		this.orgSpawnAmtFlyingFish = this.spawnAmountFlyingFish;
		this.spawnTimeOrgFlyingFish = this.spawnTimeFlyingFish;
	}

	private void JetPackFuntion()
	{
		if (this.spawnTime > 0f)
		{
			this.spawnTime -= 1f * Time.deltaTime;
			this.spawnAmount = this.orgSpawnAmt;
			return;
		}
		// From wave 2 on, each burst is one or two jetpacks, because integer Random.Range excludes
		// its upper bound and returns 1 or 2.
		if (this.wave >= 2)
		{
			int burstSize = UnityEngine.Random.Range(1, 3);
			if (burstSize == 1)
			{
				this.spawnAmount = 1;
			}
			else if (burstSize == 2)
			{
				this.spawnAmount = 2;
			}
		}
		while (this.spawnAmount > 0)
		{
			GameObject jetPack = UnityEngine.Object.Instantiate(this.JetPack, transform.position, Quaternion.identity);
			jetPack.transform.parent = transform;
			this.spawnAmount--;
		}
		this.spawnTime = this.calcTimeJetPack;
	}

	private void FlyingFishFunction()
	{
		if (this.spawnTimeFlyingFish > 0f)
		{
			this.spawnTimeFlyingFish -= 1f * Time.deltaTime;
			this.spawnAmountFlyingFish = this.orgSpawnAmtFlyingFish;
			return;
		}
		while (this.spawnAmountFlyingFish > 0)
		{
			GameObject fish = UnityEngine.Object.Instantiate(this.FlyingFishFighter, transform.position, Quaternion.identity);
			fish.transform.parent = transform;
			this.spawnAmountFlyingFish--;
		}
		this.spawnTimeFlyingFish = this.calcTimeFlyingFish;
	}

	private void Update()
	{
		// Spawning uses the wave value from before this frame's timer check, so a wave change
		// takes effect on the next frame.
		this.HandleWaves();
		this.WaveTime();
	}

	/// <summary>
	/// Wave 1 lasts wave1Time seconds and each later wave lasts waveIntervals, with the timer reset
	/// on every advance. For example, wave1Time 30 and waveIntervals 20 reach wave 6 after 30 + 4 ×
	/// 20 = 110 seconds.
	/// </summary>
	private void WaveTime()
	{
		this.timeInWave += 1f * Time.deltaTime;
		if (this.wave == 1)
		{
			if (this.timeInWave > this.wave1Time)
			{
				this.wave++;
				this.timeInWave = 0f;
				return;
			}
		}
		else if (this.timeInWave > this.waveIntervals)
		{
			this.wave++;
			this.timeInWave = 0f;
		}
	}

	private void HandleWaves()
	{
		this.totalTimeUsed += 1f * Time.deltaTime;
		if (this.wave == 1)
		{
			this.JetPackFuntion();
			return;
		}
		if (this.wave == 2)
		{
			if (!this.changedState)
			{
				this.spawnTime = this.spawnTimeW2;
				this.calcTimeJetPack = this.spawnTimeW2;
				this.changedState = true;
			}
			this.JetPackFuntion();
			return;
		}
		if (this.wave == 3)
		{
			this.FlyingFishFunction();
			return;
		}
		if (this.wave == 4)
		{
			// Wave 4 undoes the faster wave 2 jetpack delay and switches the fish countdown to its
			// second value once. Because changedState is cleared here, wave 5 applies the wave 2
			// jetpack delay again.
			if (this.changedState)
			{
				this.spawnTime = this.spawnTimeOrg;
				this.calcTimeJetPack = this.spawnTimeOrg;
				this.changedState = false;
			}
			if (!this.changedStateFish)
			{
				this.spawnTimeFlyingFish = this.spawnTimeFlyingFishW2;
				this.calcTimeFlyingFish = this.spawnTimeFlyingFishW2;
				this.changedStateFish = true;
			}
			this.JetPackFuntion();
			this.FlyingFishFunction();
			return;
		}
		if (this.wave == 5)
		{
			if (!this.changedState)
			{
				this.spawnTime = this.spawnTimeW2;
				this.calcTimeJetPack = this.spawnTimeW2;
				this.changedState = true;
			}
			this.JetPackFuntion();
			this.FlyingFishFunction();
			return;
		}
		// This is reached every frame after wave 5; the win runs once. It needs an object named Ship.
		ShipMovement ship = GameObject.Find("Ship").GetComponent<ShipMovement>();
		if (!ship.Won)
		{
			ship.YouWon();
			StartCoroutine(this.waitToWin());
		}
	}

	/// <summary>
	/// WaitForSeconds counts scaled time, so the two seconds pass before timeScale is set to 0.
	/// </summary>
	private IEnumerator waitToWin(){
		yield return new WaitForSeconds(2);
		Time.timeScale = 0;
        WonButton.SetActive(true);
	}

	public int spawnAmount;

	[Header("JetPack")]
	public float spawnTime;

	private float calcTimeJetPack;

	private float spawnTimeOrg;

	private int orgSpawnAmt;

	public GameObject JetPack;

	public int spawnAmountFlyingFish;

	[Header("Flying Fish Fighters")]
	public float spawnTimeFlyingFish;

	public float spawnTimeFlyingFishW2;

	private float calcTimeFlyingFish;

	private float spawnTimeOrgFlyingFish;

	private int orgSpawnAmtFlyingFish;

	public GameObject FlyingFishFighter;

	public float totalLevelTime;

	public float wave1Time;

	public float waveIntervals;

	public int TotalWaves;

	private float timeInWave;

	public int wave;

	private bool changedState;

	public float spawnTimeW2;

	private bool changedStateFish;

	public float totalTimeUsed;

	public GameObject WonButton;
}
