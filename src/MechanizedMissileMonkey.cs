/*
 * An enemy that flies between waypoints offset from movementCenter and fires one bullet per lap.
 * The coroutine sets a velocity toward the next waypoint and waits out the travel time instead of
 * checking for arrival. InitializeWithSeed shifts the centre's y.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MechanizedMissileMonkey: Enemy
{
	public EnemyBullet bulletPref;
	private EnemyBullet myBullet;
	private Rigidbody2D rb;
	public Vector2 movementCenter = new Vector2(7f, 1f);
	public Vector2[] waypoints;
	public int shootMovementsInterval = 5;
	public Sprite monkey1;
	public Sprite monkey2;
	private void Start()
	{
		this.rb = GetComponent<Rigidbody2D>();
		StartCoroutine(ActCoroutine());
	}

	private void FixedUpdate()
	{
	}

	private System.Collections.IEnumerator ActCoroutine()
	{
        int targetIndex = 0;
        int moveCount = 0;
		while (true)
        {
            // The index starts at 1, so a shot follows each arrival at waypoint 0, which is once
            // per full lap.
            targetIndex = (targetIndex + 1) % waypoints.Length;
            moveCount = (moveCount + 1) % shootMovementsInterval;
            Vector2 desiredPos = this.movementCenter + this.waypoints[targetIndex];
            Vector2 offset = desiredPos - (Vector2)transform.position;
            rb.velocity = offset.normalized * speed;
            float time = offset.magnitude / speed;
			yield return new WaitForSeconds(time);
			if (targetIndex == 0)
				Shoot();
        }
	}

	public void Shoot()
	{
		// A new bullet fires only once the previous one no longer exists, and each shot swaps the
		// sprite to monkey2 for one second.
		if (!this.myBullet)
		{
			this.myBullet = Object.Instantiate(this.bulletPref);
			this.myBullet.Shoot(transform.position, Vector2.left, null, ShipMovement.Instance.gameObject);
			StartCoroutine(this.SwapSprites());
		}
	}

	public override void InitializeWithSeed(float seed)
	{
		this.movementCenter.y = 10f * seed;
	}

	private IEnumerator SwapSprites()
	{
		GetComponent<SpriteRenderer>().sprite = monkey2;
		yield return new WaitForSeconds(1f);
		GetComponent<SpriteRenderer>().sprite = monkey1;
		yield break;
	}
}
