using System;
using UnityEngine;

public class FuelShip: MonoBehaviour
{
	private void Start()
	{
		float d = Mathf.Abs(base.transform.position.z - Camera.main.transform.position.z);
		// The top edge of the screen is converted into world space. For example, with the top at y
		// 5 and the default offset of -1.5, myY is 6.5.
		Vector3 position = new Vector3(0f, (float)Screen.height, 0f);
        Vector3 vector = Camera.main.ScreenToWorldPoint(position);
		this.myY = vector.y - this.upperOffset; // Exposed to unity for adjusting
		this.orgPos = base.transform.position;
	}

	private void Sequence()
	{
		this.t += 1f * Time.deltaTime;
		float d = this.speed * Time.deltaTime;
		// Cycle: wait IntervalForComing, descend to the landing spot, stay for waitingTime, return
		// to orgPos, repeat. t times each phase.
		if (this.t > this.IntervalForComing && !this.startedSequence)
		{
			// X is -5, -4 or -3, because the integer upper bound is excluded.
			int i = UnityEngine.Random.Range(-5, -2);
			this.myX = i;
			this.landingPosition = new Vector3((float)i, this.myY, 0f);
			this.startedSequence = true;
			// Returns on the frame the target is set, so movement begins on the next frame.
			return;
		}
		if (this.startedSequence && !this.waiting)
		{
			base.transform.position = Vector3.MoveTowards(base.transform.position, this.landingPosition, d);
			float num = (float)Math.Round((double)this.myY, 2);
			float num2 = (float)Math.Round((double)base.transform.position.y, 2);
			// Arrival is judged on Y alone, rounded to 2 decimals.
			if (num2 == num)
			{
				this.t = 0f;
				this.waiting = true;
				return;
			}
		}
		else if (this.waiting && this.startedSequence && this.t > this.waitingTime)
		{
			base.transform.position = Vector3.MoveTowards(base.transform.position, this.orgPos, d);
			float num3 = (float)Math.Round((double)this.orgPos.y, 2);
			float num4 = (float)Math.Round((double)base.transform.position.y, 2);
			if (num4 == num3)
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
