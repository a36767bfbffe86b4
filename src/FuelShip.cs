/*
 * Moves this object through a repeating cycle. After IntervalForComing seconds it flies to a
 * random x near the top of the screen and waits waitingTime seconds. It then returns to its start
 * position and the cycle begins again. A single timer, t, serves every phase and is reset at each
 * switch.
 */
using System;
using UnityEngine;

public class FuelShip: MonoBehaviour
{
	private void Start()
	{
		Vector3 screenTop = new Vector3(0f, Screen.height, 0f);
        Vector3 worldTop = Camera.main.ScreenToWorldPoint(screenTop);
		this.myY = worldTop.y - this.upperOffset; // Exposed to unity for adjusting
		this.orgPos = transform.position;
	}

	private void Sequence()
	{
		this.t += 1f * Time.deltaTime;
		float step = this.speed * Time.deltaTime;
		if (this.t > this.IntervalForComing && !this.startedSequence)
		{
			// Integer Random.Range excludes its upper bound, so the landing x is -5, -4 or -3.
			int landingX = UnityEngine.Random.Range(-5, -2);
			this.myX = landingX;
			this.landingPosition = new Vector3(landingX, this.myY, 0f);
			this.startedSequence = true;
			return;
		}
		if (this.startedSequence && !this.waiting)
		{
			transform.position = Vector3.MoveTowards(transform.position, this.landingPosition, step);
			// Arrival is judged only on y rounded to two decimals, so the vertical position alone
			// decides when a leg ends.
			float targetY = (float)Math.Round(this.myY, 2);
			float currentY = (float)Math.Round(transform.position.y, 2);
			if (currentY == targetY)
			{
				this.t = 0f;
				this.waiting = true;
				return;
			}
		}
		else if (this.waiting && this.startedSequence && this.t > this.waitingTime)
		{
			transform.position = Vector3.MoveTowards(transform.position, this.orgPos, step);
			float targetY = (float)Math.Round(this.orgPos.y, 2);
			float currentY = (float)Math.Round(transform.position.y, 2);
			if (currentY == targetY)
			{
				this.startedSequence = false;
				this.waiting = false;
				this.t = 0f;
			}
		}
	}

	private void Update()
	{
		this.Sequence();
	}

	public float IntervalForComing;

	public float speed;

	public float waitingTime;

	public float upperOffset = -1.5f;

	private float t;

	private bool startedSequence;

	private bool waiting;

	private Vector3 orgPos;

	private Vector3 landingPosition;

	private float myY;

	private float myX;
}
