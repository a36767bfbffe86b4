/*
 * An enemy that flies horizontally to x = 3, stops, and then repeats a loop. It turns its gun
 * toward the object tagged Player for one second while a LineRenderer shows the aim. It then fires
 * along the gun's facing and pauses one second. Shoot, Aim and waitToShoot call one another in
 * turn to form the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SandpiperSniper: Enemy
{
	public GameObject bulletPref;
	private GameObject gun;
	private LineRenderer lr;
	private GameObject player;
	private Rigidbody2D rb;
	public Transform BulletSpawnPoint;
	
	private void Start()
	{
		this.player = GameObject.FindWithTag("Player");
		// Index 0 of GetComponentsInChildren is this object's own transform, so index 1 is taken
		// as the gun.
		this.gun = GetComponentsInChildren<Transform>()[1].gameObject;
		this.lr = this.gun.GetComponent<LineRenderer>();
		this.lr.enabled = false;
		this.rb = GetComponent<Rigidbody2D>();
		StartCoroutine(this.MoveToPos());
	}

	private IEnumerator MoveToPos()
	{
		Vector2 desiredPos = new Vector2(3f, transform.position.y);
		Vector2 disFromT = (desiredPos - (Vector2) this.transform.position);
		Vector2 desiredV = disFromT.normalized * speed;
		this.rb.velocity = desiredV;
		float time = (disFromT).magnitude / speed;
		yield return new WaitForSeconds(time);
		this.rb.velocity = Vector2.zero;
		this.Shoot();
	}

	public void Shoot()
	{
		StartCoroutine(Aim());
	}

	private IEnumerator Aim()
	{
		this.lr.enabled = true;
		float aimEnd = Time.time + 1f;
		while (Time.time < aimEnd)
		{
			Vector2 playerCords = this.player.transform.position;
			Vector2 gunCords = this.gun.transform.position;
			Vector2 posDif = playerCords - gunCords;
			// Atan returns only -90 to 90 degrees, so 180 is added when the player is to the left;
			// a difference of (-1, 0) gives 0, then 180.
			float deg = Mathf.Rad2Deg * Mathf.Atan(posDif.y / posDif.x);
			if (posDif.x < 0f)
			{
				deg += 180f;
			}
			float curDeg = this.gun.transform.localRotation.eulerAngles.z;
			// Each step turns by five times the remaining angle per second of deltaTime, easing
			// toward the target rather than snapping to it.
			this.gun.transform.Rotate(new Vector3(0f, 0f, Mathf.DeltaAngle(curDeg, deg) * Time.deltaTime * 5f));
			this.lr.SetPosition(0, gun.transform.position);
			this.lr.SetPosition(1, gun.transform.position + this.gun.transform.right.normalized * 50f);
			yield return new WaitForSeconds(0.01f);
		}
		GameObject bulletObj = Object.Instantiate(this.bulletPref);
		EnemyBulletRegular bullet = bulletObj.GetComponent<EnemyBulletRegular>();
		bullet.Shoot(BulletSpawnPoint.position, this.gun.transform.right.normalized, null, null);
		this.lr.enabled = false;
		StartCoroutine(waitToShoot(1f));
		yield break;
	}

	private IEnumerator waitToShoot(float waitTime){
		yield return new WaitForSeconds(waitTime);
		this.Shoot();
	}
}
