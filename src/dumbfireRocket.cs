/*
 * A rocket that moves right at a fixed speed until a small overlap test finds an Enemy-tagged
 * collider. In that same frame it damages every Enemy-tagged collider within blastRadius, spawns
 * one explosion and destroys itself. Damage scales with the save level and difficulty once, in
 * Start.
 */
using UnityEngine;

public class dumbfireRocket : MonoBehaviour {

    public float bulletSpeed = 15f;
    public int blastRadius;
    public SpriteRenderer mySprite;
    public GameObject Explosion;
    Rigidbody2D rb;
    public float damage;
    Vector2 upperRight;
    public bool triggered = false;
    private readonly float xOffset = 3;
    private bool canDamage = true;
    // Use this for initialization
    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
        // Rockets scale more gently than bullets: damage level 7 gives a multiplier of 2.
        damage *= ((GameSaveManager.Instance.CurrentDamage - 1) / (6)) + 1 ;
        damage *= Difficulty.damage;
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector2.right * bulletSpeed * Time.deltaTime);
        // A zero-length circle cast acts as an overlap test; only its first hit is checked for the
        // Enemy tag.
        RaycastHit2D hit = Physics2D.CircleCast(transform.position, 0.5f, Vector3.zero);
        if (hit)
        {
            if (hit.collider.tag == "Enemy")
            {
                triggered = true;
                // Stopping the body keeps the blast at the point of contact.
                rb.velocity = Vector3.zero;
                rb.isKinematic = true;
            }
        }
        
        if (triggered)
        {
            Collider2D[] inBlast = Physics2D.OverlapCircleAll(transform.position, blastRadius);
            print("lenght is ------ " + inBlast.Length);
            if (inBlast.Length > 0)
            {
                foreach (Collider2D hitCollider in inBlast)
                {
                    // An Enemy component is preferred, and Boss is tried only when none is found;
                    // each collider inside the radius takes damage once.
                    if (hitCollider.tag == "Enemy")
                    {
                        print("DESTROYED");
                        Enemy tempEnemy = hitCollider.gameObject.GetComponent<Enemy>();
                        Boss tempBoss = hitCollider.gameObject.GetComponent<Boss>();
                        if (tempEnemy)
                        {
                            tempEnemy.TakeDamage(damage);
                        }
                        else if(tempBoss)
                        {
                            tempBoss.TakeDamage(damage);
                        }
                        
                    }
                }
            }
            Death();
        }
    }

    

    void Death()
    { 
        mySprite.enabled = false;
        // canDamage keeps the explosion to a single spawn even if Death runs more than once before
        // the object is destroyed.
        if (canDamage)
        {
            Instantiate(Explosion, transform.position, Quaternion.identity);
            canDamage = false;
        }
        Destroy(gameObject);
    }

}
