/*
 * Homing player shot that targets the closest Enemy-tagged collider within 100 units, flies toward
 * it and explodes on contact, damaging everything tagged Enemy within blastRadius. Start scales
 * damage like the other player shots and picks the first target. Update moves toward the target or
 * rescans when there is none, checks for contact, and once triggered applies the blast, spawns the
 * explosion and destroys itself in that frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParrotBullet : MonoBehaviour {
    public GameObject explosion;
    public int blastRadius;
    public float bulletSpeed;
    public float damage;
    private Rigidbody2D rb;
    public Transform target;
    public bool triggered;
    private Vector2 upperRight;
    private readonly float xOffset = 3;
    readonly List<Transform> enemies = new List<Transform>();
    void Start()
    {
        damage *= ((GameSaveManager.Instance.CurrentDamage - 1) / 6 + 1);
        damage *= Difficulty.damage;
        rb = gameObject.GetComponent<Rigidbody2D>();
        upperRight = GameObject.Find("Ship").GetComponent<ShipMovement>().sMovement.upperRight;
        GetAllEnemies();
        target = GetClosestEnemy(enemies);
    }

    void GetAllEnemies()
    {
        enemies.Clear();
        Collider2D[] enemiesAround = Physics2D.OverlapCircleAll(transform.position, 100f);
        if (enemiesAround.Length > 0)
        {
            foreach (Collider2D h in enemiesAround)
            {
                if (h.tag == "Enemy")
                {
                    enemies.Add(h.gameObject.transform);
                }
            }
        }
    }

    void Update()
    {
        // A destroyed target compares equal to null in Unity, which sends the shot into the rescan
        // branch.
        if (target != null)
        {

            if (target.GetComponent<Enemy>() != null)
            {
                // While the target's Enemy reports destroyed, the shot holds still instead of
                // closing in.
                if (target.GetComponent<Enemy>().destroyed == false)
                {
                    transform.position = Vector3.MoveTowards(transform.position, target.position, bulletSpeed * Time.deltaTime);
                }
            } else
            {
                transform.position = Vector3.MoveTowards(transform.position, target.position, bulletSpeed * Time.deltaTime);
            }
        }
        else
        {
            GetAllEnemies();
            target = GetClosestEnemy(enemies);
            // With no enemy found, the shot keeps flying along its own right axis and retries the
            // scan next frame.
            transform.Translate(new Vector3(bulletSpeed * Time.deltaTime, 0, 0));
        }
        if (transform.position.x > upperRight.x + xOffset)
        {
            Destroy(gameObject);
        }

        // blastRadius is an int, so blastRadius/2 truncates: a blastRadius of 5 probes with radius
        // 2, and 1 probes with radius 0.
        RaycastHit2D hit = Physics2D.CircleCast(transform.position, blastRadius/2, Vector3.zero);
        if (hit)
        {
            // Only the first hit is inspected, so contact counts only when that collider is tagged
            // Enemy.
            if (hit.collider.tag == "Enemy")
            {
                triggered = true;
                rb.velocity = Vector3.zero;
            }
        }
        if (triggered)
        {
            // The full blastRadius, not the probe radius, decides who is damaged, and Enemy is
            // tried before Boss.
            Collider2D[] enemiesHit = Physics2D.OverlapCircleAll(transform.position, blastRadius);
            if (enemiesHit.Length > 0)
            {
                foreach (Collider2D h in enemiesHit)
                {
                    if (h.tag == "Enemy")
                    {
                        Enemy e = h.gameObject.GetComponent<Enemy>();
                        Boss b = h.gameObject.GetComponent<Boss>();
                        if (e)
                        {
                            e.TakeDamage(damage);
                        }
                        else if (b)
                        {
                            b.TakeDamage(damage);
                        };
                    }
                }
            }
            Instantiate(explosion, transform.position, Quaternion.identity);
            GetComponent<SpriteRenderer>().enabled = false;
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Squared distances are compared to avoid square roots. A tie keeps the earlier entry, and an
    /// empty list returns null.
    /// </summary>
    Transform GetClosestEnemy(List<Transform> enemies)
    {
        Transform bestTarget = null;
        float closestDistanceSqr = Mathf.Infinity;
        Vector3 currentPosition = transform.position;
        foreach (Transform potentialTarget in enemies)
        {
            Vector3 directionToTarget = potentialTarget.position - currentPosition;
            float dSqrToTarget = directionToTarget.sqrMagnitude;
            if (dSqrToTarget < closestDistanceSqr)
            {
                closestDistanceSqr = dSqrToTarget;
                bestTarget = potentialTarget;
            }
        }
        return bestTarget;
    }
}
