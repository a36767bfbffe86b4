/*
 * An enemy that creates a buff object on start and then wanders to random points around
 * movementCenter, pausing stayTime seconds at each. Each move sets a velocity, holds it for
 * distance divided by speed, then sets it to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParakeetElite: Enemy
{
	private GameObject buff;
	public GameObject buffPref;
	public Vector2 movementCenter = new Vector2(7f, 1f);
	private Rigidbody2D rb;
	public Vector2 randomMoveXRange;
	public Vector2 randomMoveYRange;
	public float stayTime = 2f;
	private void Start()
	{
		this.rb = GetComponent<Rigidbody2D>();
		StartCoroutine(ActCoroutine());
	}

	private void FixedUpdate()
	{
	}

	private IEnumerator ActCoroutine()
	{
		this.buff = Object.Instantiate(this.buffPref);
		while (true)
		{
			Vector2 desiredPos = this.movementCenter + Random.Range(this.randomMoveXRange.x, this.randomMoveXRange.y) * Vector2.right + Random.Range(this.randomMoveYRange.x, this.randomMoveYRange.y) * Vector2.up;
			Vector2 offset = desiredPos - (Vector2)transform.position;
			this.rb.velocity = offset.normalized * this.speed;
			float travelTime = offset.magnitude / this.speed;
			yield return new WaitForSeconds(travelTime);
			this.rb.velocity = Vector2.zero;
			yield return new WaitForSeconds(this.stayTime);
		}
	}

	public override void InitializeWithSeed(float seed)
	{
		// The seed moves the centre's y; for example, seed 0.5 gives y = 2.
		this.movementCenter.y = 1f + 2f * seed;
	}

	public override void Death()
	{
		// The buff is destroyed before the base death handling runs, so it does not outlive the
		// enemy.
		Object.Destroy(this.buff);
		base.Death();
	}
}
