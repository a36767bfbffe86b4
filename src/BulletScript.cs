/*
 * A player projectile that moves right each frame and damages objects whose tag is listed in
 * tagToCollideWith. A normal bullet is destroyed on its first hit or past x 12. A boomer moves and
 * despawns through its parent: on a solid collision it stops and disappears after a second, while
 * trigger hits damage it without ending it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PriraDor;

/** Check collision and calculate damage affect on collided target.
 *
 */

public class BulletScript : MonoBehaviour
{

    public float bulletSpeed = 7f;
    public float damage;

    Rigidbody2D rb;

    [TagSelector]
    public string[] tagToCollideWith;

    Vector2 upperRight;

    private readonly float xOffset = 1;

    public bool isBoomer = false;

    BulletScript bScript;
    // Use this for initialization
    void Start()
    {
        // Applied once in Start; a base damage of 2 with save level 1.5 and difficulty 1 gives 3.
        damage *= GameSaveManager.Instance.CurrentDamage;
        damage *= Difficulty.damage;
        print("Bullet Damage " + damage + " and " + GameSaveManager.Instance.CurrentDamage + " and " + Difficulty.damage);
        bScript = this;
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!isBoomer)
        {
            transform.Translate(Vector3.right * bulletSpeed * Time.deltaTime);
        }
        else
        {
            // A boomer moves its parent, so this object must have a parent.
            transform.parent.Translate(Vector3.right * bulletSpeed * Time.deltaTime);
        }
        

        if (isBoomer) //If isBoomer is true, the code inside will run for the Boomerang prop. 
        {
            // The boomer despawns farther out, at x 30 in world units, than a normal bullet at x
            // 12.
            if (transform.position.x > 30)
            {
                Destroy(transform.parent.gameObject); 
                
            }
        }
        else
        {
            if (transform.position.x > 12)
            {
                Destroy(gameObject);
            }
        }
       
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        foreach (string tag in tagToCollideWith)
        {
            if (col.gameObject.CompareTag(tag))
            {
                // Every listed tag that matches deals damage, so duplicate tags in the array would
                // hit twice; the target must have an IDamageable component.
                col.gameObject.GetComponent<IDamageable>().TakeDamage(damage);
                if (isBoomer)
                {
                    StartCoroutine(waitToDie());
                }
                else
                {
                    Destroy(gameObject);
                }
            }
            
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        foreach (string tag in tagToCollideWith)
        {
            if (col.gameObject.CompareTag(tag))
            {
                col.gameObject.GetComponent<IDamageable>().TakeDamage(damage);
                if (isBoomer)
                {
                    // Trigger hits never destroy a boomer, so it can damage several targets in a
                    // row.
                    print("BoomerHIT!");
                }
                else
                {
                    Destroy(gameObject);
                }
            }
        }
    }

    IEnumerator waitToDie()
    {
        // The collider is turned off first so nothing else is hit during the one-second delay.
        GetComponent<CircleCollider2D>().enabled = false;
        bulletSpeed = 0;
        yield return new WaitForSeconds(1);
        Destroy(transform.parent.gameObject);
    }
}
