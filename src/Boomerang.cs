/*
 * A spinning projectile thrown forward and upward by an impulse and slowed by a constant backward
 * force so it drifts back. Gravity is on while it stays above its start height on the way out;
 * after it drops and a one-second timer runs out, gravity flips to a small negative value. Each
 * physics step it damages the first nearby Enemy-tagged collider it overlaps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boomerang : MonoBehaviour {

    Rigidbody2D rb;
    public float power;
    public float brakes;
    public float spinSpeed;
    public float damage;
    bool doneCalculations = false;
    float timer = 1;
    Vector3 startPos;
    Vector3 endPos;
    Vector2 upperRight;
    private bool goingForward = true;

	// Use this for initialization
	void Start () {
        upperRight = GameObject.Find("Ship").GetComponent<ShipMovement>().sMovement.upperRight;
        rb = GetComponent<Rigidbody2D>();

        startPos = transform.position;
        // The vertical part is a third of the horizontal, giving the arc its height.
        rb.AddForce(new Vector2(power, power / 3), ForceMode2D.Impulse);
        
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Applied every frame rather than every physics step, so the braking depends on the frame
        // rate.
        rb.AddForce(new Vector3(-brakes, 0), ForceMode2D.Force);
        timer -= 1 * Time.deltaTime;

        // Once the boomerang is at or below its start height, goingForward stays false for good,
        // even if it rises again.
        if (transform.position.y > startPos.y && goingForward)
        {
            rb.gravityScale = 1;
        }
        else
        {
            goingForward = false;
        }

        // doneCalculations makes the gravity flip happen only once, and only after at least one
        // second of flight.
        if (!goingForward && !doneCalculations && timer < 0)
        {
            rb.gravityScale = -0.35f;
            doneCalculations = true;
        }
        transform.Rotate(new Vector3(0, 0, 1) * -spinSpeed * Time.deltaTime);
    }

    void FixedUpdate()
    {
        // Zero-length circle cast acts as an overlap test; it damages only the first collider hit
        // other than its own and repeats every physics step while touching.
        RaycastHit2D hit = System.Array.Find(Physics2D.CircleCastAll(transform.position, 1f, Vector3.zero), h => h.transform != transform);

        if(hit)
        {
            Transform target = hit.transform;

            if(hit.collider.tag == "Enemy")
            { 
                // Assumes every Enemy-tagged hit has an Enemy component.
                target.gameObject.GetComponent<Enemy>().TakeDamage(damage);
            }
           
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {

        if(col.gameObject.tag == "BackCollider")
        {
        }
        


        if (col.gameObject.tag == "Enemy")
        {
        }
    }

    IEnumerator waitToDie()
    {
        yield return new WaitForSeconds(10);
        Destroy(gameObject);
    }
}
