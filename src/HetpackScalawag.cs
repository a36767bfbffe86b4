/*
 * An enemy that enters at a random height, moves left to a random x, fires shootTimes volleys and
 * then leaves to the left while speeding up. A MoveState drives it: FixedUpdate moves it during
 * MoveToX and Leaving. The Shooting coroutine, started on arrival, fires the volleys and then
 * switches the state to Leaving. Update raises the inherited speed only while leaving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HetpackScalawag: Enemy
{
	private enum MoveState
    {
		MoveToX,
		Shooting,
		Leaving
    }

	private float angle;
	private Animator anim;
	private bool animPlayed;
	public int bulletNumPerShoot;
	public EnemyBullet bulletPref;
	private float currentAngle;
	public float increasingSpeedAmount;
	public float stayingXPosition;
	public Vector2 xPositionRange;
	public GameObject mySprite;
	private Vector3 randomSpot;
	public Transform shootPosition;
	public int shootTimes;
	private MoveState state;
	public float bulletShootAngle = 45f;
	public float moveToXSpeed = 1f;
	public float pauseTimeBeforeShoot = 1f;
	public float shootInterval = 1f;

	private void Start()
	{
		this.stayingXPosition = UnityEngine.Random.Range(this.xPositionRange.x, this.xPositionRange.y);
		this.anim = this.mySprite.GetComponent<Animator>();
		this.state = MoveState.MoveToX;
		this.SetInitialTarget();
		// Keeps the spawn x and picks a y between -3 and 4.5.
		this.randomSpot = new Vector3(transform.position.x, UnityEngine.Random.Range(-3f, 4.5f), 0f);
		transform.position = this.randomSpot;
	}

	private void FixedUpdate()
	{
		if (this.state == MoveState.MoveToX)
		{
			this.MoveToX();
			return;
		}
		if (this.state == MoveState.Leaving)
		{
			this.Leaving();
		}
	}

	private IEnumerator PlayAnimTimer()
	{
		yield return new WaitForSeconds(2f);
		this.animPlayed = false;
		yield break;
	}

	private void Update()
	{
		// speed grows by increasingSpeedAmount per second, so the leaving motion in FixedUpdate
		// keeps accelerating.
		if (this.state == MoveState.Leaving)
		{
			this.speed += this.increasingSpeedAmount * Time.deltaTime;
		}
	}

	private void MoveToX()
	{
		Vector3 position = transform.position;
		position.x -= this.moveToXSpeed * Time.fixedDeltaTime;
		if (position.x <= stayingXPosition)
		{
			position.x = this.stayingXPosition;
			this.state = MoveState.Shooting;
			transform.position = position;
			StartCoroutine(Shooting());
			return;
		}
		transform.position = position;
	}

	private IEnumerator Shooting()
	{
        yield return new WaitForSeconds(this.pauseTimeBeforeShoot);
		for (int i = 0; i < this.shootTimes; i++)
		{
			this.ShootOnce();
			yield return new WaitForSeconds(this.shootInterval);
		}

		this.state = MoveState.Leaving;
		yield break;
	}

	private void Leaving()
	{
		Vector3 position = transform.position;
		position.x -= this.speed * Time.fixedDeltaTime;
		transform.position = position;
	}

	private void ShootOnce()
	{
		// The shoot trigger fires at most once every two seconds; PlayAnimTimer clears animPlayed
		// after that time.
		if (!this.animPlayed)
		{
			this.anim.SetTrigger("shoot");
			this.animPlayed = true;
			StartCoroutine(PlayAnimTimer());
		}
		// Only bulletNumPerShoot values of 3 and 1 produce bullets.
		if (this.bulletNumPerShoot == 3)
		{
			// Three bullets fan across bulletShootAngle, centred on straight left (-π). At 45
			// degrees the step is 22.5 degrees, giving angles of -202.5, -180 and -157.5 degrees.
			this.angle = this.bulletShootAngle / 180f * Mathf.PI / Mathf.Max(this.bulletNumPerShoot - 1, 1);
			this.currentAngle = -Mathf.PI - this.bulletShootAngle / 2f / 180f * Mathf.PI;
			for (int i = 0; i < this.bulletNumPerShoot; i++)
			{
				Vector2 direction;
				direction.y = Mathf.Sin(this.currentAngle);
				direction.x = Mathf.Cos(this.currentAngle);
				Object.Instantiate<EnemyBullet>(this.bulletPref).Shoot(this.shootPosition.position, direction, null, null);
				this.currentAngle += this.angle;
			}
			return;
		}
		if (this.bulletNumPerShoot == 1)
		{
			this.angle = this.bulletShootAngle / 180f * Mathf.PI / Mathf.Max(this.bulletNumPerShoot - 1, 1);
			// A single bullet is offset by the full bulletShootAngle rather than half of it: at 45
			// degrees it flies at -225 degrees, which is up and to the left.
			this.currentAngle = -Mathf.PI - this.bulletShootAngle / 1f / 180f * Mathf.PI;
			Vector2 direction;
			direction.y = Mathf.Sin(this.currentAngle);
			direction.x = Mathf.Cos(this.currentAngle);
			Object.Instantiate<EnemyBullet>(this.bulletPref).Shoot(this.shootPosition.position, direction, null, null);
		}
	}
}
