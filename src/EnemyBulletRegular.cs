/*
 * Enemy projectile moved by its Rigidbody2D. Shoot sets the launch velocity, and FixedUpdate adds
 * accerelation each physics step and can turn the sprite to face its motion. A trigger contact
 * with a layer in layerToDamage damages any ShipStats, spawns an optional explosion and shakes the
 * camera. After a hit the bullet is destroyed unless dontDestroyOnHit is set; sniper bullets
 * instead freeze, lose their collider and vanish 1.5 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBulletRegular : EnemyBullet
{
    public bool isSniperBullet = false;
    public bool dontDestroyOnHit = false;
    public Vector2 accerelation = new Vector2(0f, 0f);
    public float defaultSpeed;
    public LayerMask layerToDamage;
    public int ShakeMagnitude = 1; //1 = Smallest, 2 = Small, 3 = Normal
    protected Rigidbody2D rBody;

    public bool rotationToVelocity = false; // whether bullet should rotate with respect to its direction
    public bool explodeOnDestroy;
    public GameObject explosion;

    private bool waitingForDeath;
    protected virtual void Awake()
    {
        rBody = GetComponent<Rigidbody2D>();
    }
    protected virtual void FixedUpdate()
    {
        if (!waitingForDeath)
        {
            rBody.velocity += accerelation * Time.fixedDeltaTime;
            if (rotationToVelocity)
            {
                transform.rotation = Quaternion.FromToRotation(Vector3.right, rBody.velocity);
            }
        }
    }
    public override void Shoot(Vector2 fromPosition, Vector2 direction, GameObject attachEnemy = null, GameObject target = null)
    {
        base.Shoot(fromPosition, direction, attachEnemy);
        // Speed comes only from defaultSpeed, so callers must set it before Shoot. A zero
        // direction gives zero velocity, and a negative defaultSpeed moves the bullet against
        // direction.
        rBody.velocity = direction.normalized * defaultSpeed;
        transform.rotation = Quaternion.FromToRotation(Vector3.right, direction);
    }
    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        // Layer test against the mask bits: an object on layer 8 gives 1 << 8 = 256, which matches
        // only if bit 8 is set in layerToDamage.
        if (((1 << collision.gameObject.layer) & layerToDamage.value) != 0)
        {
            ShipStats damaged = collision.gameObject.GetComponent<ShipStats>();
            if (damaged)
            {
                damaged.takeDamage(damage);
            }
            if (explodeOnDestroy && explosion != null)
            {
                Instantiate(explosion, transform.position, Quaternion.identity);
            }
            // Values other than 1 to 3 produce no shake.
            if (ShakeMagnitude != 0)
            {
                if (ShakeMagnitude == 3)
                {
                    EZCameraShake.CameraShaker.Instance.ShakeOnce(1.75f, 2.5f, 0.1f, 0.5f);
                }
                else if (ShakeMagnitude == 2)
                {
                    EZCameraShake.CameraShaker.Instance.ShakeOnce(1f, 2f, 0.1f, 0.5f);
                }
                else if (ShakeMagnitude == 1)
                {
                    EZCameraShake.CameraShaker.Instance.ShakeOnce(0.5f, 1.5f, 0.1f, 0.5f);
                }
            }
            if (!dontDestroyOnHit)
            {
                Destroy(gameObject);
            }
            if (isSniperBullet)
            {
                StartCoroutine(WaitForDeath());
            }
        }
    }

    IEnumerator WaitForDeath()
    {
        // This is set first so FixedUpdate stops adding acceleration to the zeroed velocity.
        waitingForDeath = true;
        rBody.velocity = Vector3.zero;
        GetComponent<BoxCollider2D>().enabled = false;
        yield return new WaitForSeconds(1.5f);
        Destroy(gameObject);
    }
}
