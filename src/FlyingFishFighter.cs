/*
 * An enemy that picks a random center height at start and orbits it, firing bullets to the left at
 * random intervals. Each physics step first advances its on-screen timer. While the timer is under
 * timeOnScreen, it moves onto the circle and then rotates around the center at speed. After that,
 * a leftward force replaces the orbit. TranslateAll moves the position and the center together, so
 * the orbit continues unchanged.
 */
using UnityEngine;

public class FlyingFishFighter : Enemy
{
	public EnemyBullet bulletPref;

	private float randomY;

	private readonly float randomYmax = 3f;

	private readonly float randomYmin = -2f;

	private float angle;

	public float circlingRadius;

	private readonly float radiuError = 0.01f;

	public Vector2 circlingCenter;

	public Vector2 shootInvervalRange;

	private float t;

	public float timeOnScreen;

	private Rigidbody2D rb;

	private bool leave;

	public float shootIntiialDelay = 1f;

	private void Start()
	{
		// Shoot reschedules itself, so this single call starts an endless firing chain.
		Invoke("Shoot", shootIntiialDelay);
		// The center height falls between -2 and 3.
		randomY = Random.Range(randomYmin, randomYmax);
		circlingCenter.y = randomY;
		rb = GetComponent<Rigidbody2D>();
	}

	private void CalculateTimeToLeave()
	{
		if (t > timeOnScreen)
		{
			leave = true;
		}
		else
		{
			// Inside FixedUpdate, Time.deltaTime returns the fixed step.
			t += 1f * Time.deltaTime;
		}
	}

	private void FixedUpdate()
	{
		CalculateTimeToLeave();
		if (!leave)
		{
			Circling();
		}
		else
		{
			Leaving();
		}
	}

	private void Leaving()
	{
		rb.AddForce(Vector2.left * 350f * Time.deltaTime);
	}

	private void Circling()
	{
		Vector2 fromCenter = transform.position - (Vector3)circlingCenter;
		float magnitude = fromCenter.magnitude;
		float radiusGap = circlingRadius - magnitude;
		if (Mathf.Abs(radiusGap) > radiuError)
		{
			Vector3 step = fromCenter.normalized * Mathf.Abs(speed) * Time.fixedDeltaTime;
			// If the step would overshoot the gap, the fighter snaps exactly onto the radius.
			if (step.magnitude > Mathf.Abs(radiusGap))
			{
				transform.position = circlingCenter + fromCenter.normalized * circlingRadius;
			}
			else
			{
				transform.position -= step;
			}
		}
		else
		{
			angle = Mathf.Atan2(fromCenter.y, fromCenter.x);
			// The angle grows by arc length over radius. For example, speed 2, step 0.02 and
			// radius 1 give 0.04 radians.
			angle += Time.fixedDeltaTime * speed / circlingRadius;
			// This wraps the angle back into the range -π to π.
			if (angle < -Mathf.PI)
			{
				angle += Mathf.PI * 2f;
			}
			else if (angle > Mathf.PI)
			{
				angle -= Mathf.PI * 2f;
			}
			Vector3 position = transform.position;
			position.x = Mathf.Cos(angle) * magnitude + circlingCenter.x;
			position.y = Mathf.Sin(angle) * magnitude + circlingCenter.y;
			transform.position = position;
		}
	}

	public void TranslateAll(Vector3 translate)
	{
		transform.position += translate;
		circlingCenter += (Vector2)translate;
	}

	public void Shoot()
	{
		EnemyBullet enemyBullet = Instantiate(bulletPref);
		enemyBullet.Shoot(transform.position, Vector2.left);
		// Each new delay is drawn from shootInvervalRange.
		Invoke("Shoot", Random.Range(shootInvervalRange.x, shootInvervalRange.y));
	}
}
