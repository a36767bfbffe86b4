/*
 * Spawns the Enemy1 prefab in batches on a repeating countdown, each as a child of this object.
 */
using System;
using UnityEngine;

public class EnemySpawner: MonoBehaviour
{
	private void Start()
	{
		this.orgTime = this.spawnTime;
		this.orgSpawnAmt = this.spawnAmount;
	}

	private void Update()
	{
		if (this.spawnTime > 0f)
		{
			this.spawnTime -= 1f * Time.deltaTime;
			// Restoring the batch size during the countdown refills the count that the loop below
			// drains to zero.
			this.spawnAmount = this.orgSpawnAmt;
			return;
		}
		while (this.spawnAmount > 0)
		{
			GameObject enemy = UnityEngine.Object.Instantiate(this.Enemy1, transform.position, Quaternion.identity);
			enemy.transform.parent = transform;
			this.spawnAmount--;
		}
		this.spawnTime = this.orgTime;
	}

	public int spawnAmount;

	public float spawnTime;

	private float orgTime;

	private int orgSpawnAmt;

	public GameObject Enemy1;
}
