/*
 * A missile pushed rightward by a force added every frame, so it keeps speeding up. It removes
 * itself when it hits an Enemy-tagged object or passes xOffset beyond the ship's upper-right
 * bound.
 */
using UnityEngine;

public class BigMissle : MonoBehaviour
{

    public float bulletSpeed = 15f;

    Rigidbody2D rb;
    public int damage;
    Vector2 upperRight;
    public bool triggered = false;
    private readonly float xOffset = 3;
    // Use this for initialization
    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
        // The bound is read once from the object named Ship, which must exist when the missile
        // starts.
        upperRight = GameObject.Find("Ship").GetComponent<ShipMovement>().sMovement.upperRight;
    }

    // Update is called once per frame
    void Update()
    {
        rb.AddForce(new Vector2(bulletSpeed, 0));
        if (transform.position.x > upperRight.x + xOffset)
        {
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {

        if (col.gameObject.tag == "Enemy")
        {
            triggered = true;
            Destroy(gameObject);
        }
    }
}
