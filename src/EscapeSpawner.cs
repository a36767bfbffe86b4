/*
 * One component serves two roles, chosen by flags. As a spawner, it instantiates a random friendly
 * prefab at a random spawn point on a timer. As a spawned object, it moves left and destroys
 * itself past x = -15. The spawner copies its current SpawnedObjectSpeed onto each spawned
 * object's EscapeSpawner, so those prefabs need this component. Both the spawn interval and that
 * speed change over time until they reach their limits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EscapeSpawner: MonoBehaviour
{
	/// <summary>
	/// The first spawn waits initialWait longer. Later resets use orgTimer, which shrinks by
	/// spawnIncreaseSpeed per second while it is above fastestSpawnSpeed.
	/// </summary>
	private void Start()
	{
		this.orgTimer = this.spawnSpeed;
		this.spawnSpeed += this.initialWait;
	}

	private void Update()
	{
		if (this.isSpawner)
		{
			this.spawnSpeed -= 1f * Time.deltaTime;
			if (this.orgTimer > this.fastestSpawnSpeed)
			{
				this.orgTimer -= this.spawnIncreaseSpeed * Time.deltaTime;
			}
			if (this.spawnSpeed < 0f)
			{
				this.randomFriendly = UnityEngine.Random.Range(0, this.friendlies.Count);
				this.randomSpawnPoint = UnityEngine.Random.Range(0, this.spawnPoints.Count);
				if (!this.aimed)
				{
					this.spawnedObj = UnityEngine.Object.Instantiate(this.friendlies[this.randomFriendly], this.spawnPoints[this.randomSpawnPoint].transform.position, Quaternion.identity);
					this.spawnedObj.GetComponent<EscapeSpawner>().SpawnedObjectSpeed = this.SpawnedObjectSpeed;
				}
				else
				{
					// In aimed mode a marker appears at the player first. Two seconds later the
					// object spawns at the chosen spawn point's x and at the player's y at that
					// moment.
					this.StartCoroutine(this.waitToSpawnAimed());
				}
				if (this.SpawnedObjectSpeed < this.fastestSpeed)
				{
					this.SpawnedObjectSpeed += this.spawnedIncreaseSpeed;
				}
				this.spawnSpeed = this.orgTimer;
			}
		}
		if (this.isSpawned)
		{
			if (!this.aimed)
			{
				transform.Translate(new Vector3(-this.SpawnedObjectSpeed * Time.deltaTime, 0f, 0f));
			}
			else
			{
				// An aimed spawned object follows playerShip's position instead of moving left.
				transform.position = this.playerShip.transform.position;
			}
			if (transform.position.x < -15f)
			{
				UnityEngine.Object.Destroy(gameObject);
			}
		}
	}

	private IEnumerator waitToSpawnAimed()
	{
		GameObject marker = UnityEngine.Object.Instantiate(this.aimEffect, this.playerShip.transform.position, Quaternion.identity);
		marker.GetComponent<EscapeSpawner>().playerShip = this.playerShip;
		yield return new WaitForSeconds(2f);
		this.spawnedObj = UnityEngine.Object.Instantiate(this.friendlies[this.randomFriendly], new Vector3(this.spawnPoints[this.randomSpawnPoint].transform.position.x, this.playerShip.transform.position.y, 0f), 
		Quaternion.identity);								
		this.spawnedObj.GetComponent<EscapeSpawner>().SpawnedObjectSpeed = this.SpawnedObjectSpeed;
	}

	public List<GameObject> friendlies = new List<GameObject>();

	public List<GameObject> spawnPoints = new List<GameObject>();

	public bool isSpawner;

	public float initialWait;

	[Header("Spawner")]
	public float spawnSpeed;

	public float fastestSpawnSpeed;

	public float spawnIncreaseSpeed;

	private float orgTimer;

	[Header("Spawned Object")]
	public bool aimed;

	public GameObject aimEffect;

	public GameObject playerShip;

	public float SpawnedObjectSpeed;

	public float fastestSpeed;

	public float spawnedIncreaseSpeed;

	private GameObject spawnedObj;

	private int randomFriendly;

	private int randomSpawnPoint;

	public bool isSpawned;
}
