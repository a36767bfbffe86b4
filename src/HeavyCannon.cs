/*
 * Player shot that travels right at bulletSpeed and, every half second, damages everything tagged
 * Enemy within 1.5 units for half its damage. Start scales damage by the save's upgrade level and
 * the difficulty. CanDamage runs the damage pulses for the shot's lifetime, and Update holds the
 * velocity fixed and removes the shot 3 units past the screen's right edge.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeavyCannon : MonoBehaviour {
    public float bulletSpeed;
    public float damage;
    private Rigidbody2D rb;
    public bool triggered = false;
    private Vector2 upperRight;
    private readonly float xOffset = 3;
    private readonly float colliderSize = 1.5f;
    private readonly List<GameObject> listOfEnemiesHit = new List<GameObject>();
    private bool canDamage = true;
    void Start()
    {
        // Upgrade factor: CurrentDamage 1 gives 1, and CurrentDamage 7 gives (7 - 1) / 6 + 1 = 2.
        damage *= ((GameSaveManager.Instance.CurrentDamage - 1) / 6 + 1);
        damage *= Difficulty.damage;
        rb = gameObject.GetComponent<Rigidbody2D>();
        upperRight = GameObject.Find("Ship").GetComponent<ShipMovement>().sMovement.upperRight;
        StartCoroutine(CanDamage());
    }

    // Update is called once per frame
    void Update()
    {
        print(canDamage);
        rb.velocity = new Vector2(bulletSpeed, 0);
        if (transform.position.x > upperRight.x + xOffset)
        {
            Destroy(gameObject);
        };
    }
    IEnumerator CanDamage()
    {
        while (true)
        {
            canDamage = false;
            yield return new WaitForSeconds(0.5f);
            canDamage = true;
            Collider2D[] enemiesHit = Physics2D.OverlapCircleAll(transform.position, colliderSize);
            if (enemiesHit.Length > 0)
            {
                foreach (Collider2D h in enemiesHit)
                {
                    if (h.tag == "Enemy" && canDamage == true)
                    {
                        // Enemy is tried before Boss, and every matching collider is hit, so an
                        // object with two colliders in range takes two hits per pulse.
                        Enemy e = h.gameObject.GetComponent<Enemy>();
                        Boss b = h.gameObject.GetComponent<Boss>();
                        if (e)
                        {
                            e.TakeDamage(damage * 0.5f);
                        }
                        else if (b)
                        {
                            b.TakeDamage(damage * 0.5f);
                        };
                    }
                }
            }
        }
    }
}
