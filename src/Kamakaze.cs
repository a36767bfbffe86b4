/*
 * Moves an enemy to a random point three quarters of the way across the screen, waits there for
 * waitTime seconds, then locks a direction at its target and flies straight along it at twice its
 * speed. It damages the player and destroys itself on contact.
 */
using UnityEngine;

public class Kamakaze : Enemy {

	public bool attack = false;
	Vector3 attackDir;
	float attackSpeed;
	public float waitTime = 2;
	Vector3 firstPos;

	// Use this for initialization
	void Start () {
		SetInitialTarget ();
		firstPos = randomStoppingPosition ();
		attackSpeed = speed * 2;
	}

	Vector3 randomStoppingPosition()
	{
		// With int arguments Random.Range returns an int from 0 up to but not including
		// Screen.height.
		float randomY = Random.Range (0, Screen.height);
		// Integer division: a 1920-pixel-wide screen gives 960 + 480 = 1440.
		float randomX = Screen.width/2 + Screen.width/4;
		return Camera.main.ScreenToWorldPoint (new Vector3(randomX, randomY, 10));
	}

	// Update is called once per frame
	void Update () {
		// MoveTowards lands exactly on the target, so this equality holds once the stop point is
		// reached and the countdown begins.
		if (transform.position == firstPos) {
			waitTime -= 1 * Time.deltaTime;
		} else if (waitTime >= 0 && attack == false) {
			transform.position = Vector3.MoveTowards (transform.position,firstPos, speed * Time.deltaTime);
		}

		if (waitTime < 0 && attack == false) {
			attack = true;
			// The direction is taken only once, so the enemy keeps flying in a straight line even
			// if the target moves.
			attackDir = (target.transform.position - transform.position).normalized;
		} else if (attack == true) {	// basically attack
			transform.position += (attackDir) * attackSpeed * Time.deltaTime;
		}

	}

	void OnCollisionEnter2D(Collision2D col)
	{
		if (col.gameObject.tag == "Player") {
			col.gameObject.GetComponent<ShipStats> ().takeDamage (damage);
			DestroyMe ();
		}

		if (col.gameObject.tag == "Bullet") {
		}
	}

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.tag == "BigMissle")
        {
			// Called every physics step while the two overlap, so damage repeats as long as the
			// missile stays triggered inside the collider.
			if(col.gameObject.GetComponent<BigMissle>().triggered == true)
				TakeDamage(col.gameObject.GetComponent<BigMissle>().damage);
        }
    }
}
