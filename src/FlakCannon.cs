/*
 * Flak shell fired by FlakCannonFlunky: Shoot places it and sets its velocity. Its Death skips the
 * base rewards, shows an explosion, hides and disables the body, then fires bulletLayer rings of
 * bulletDivision bullets spaced layerIntervalTime apart before DestroyMe.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlakCannon : Enemy, IShootable {
    public int bulletDivision = 8;
    public int bulletLayer = 2;

    public float layerIntervalTime = 0.1f;
    public EnemyBullet bulletPref;
    protected Collider2D colli;

    //References
    protected Rigidbody2D rBody;
    protected SpriteRenderer spriteR;

    public GameObject Explosion;


    //Initial
    public void Shoot(Vector2 fromPosition, Vector2 direction, GameObject fromObject = null, GameObject targetObject = null) {
        transform.position = fromPosition;
        // Direction is scaled by speed, so a unit vector gives speed in units per second.
        rBody.velocity = direction * speed;
    }

    void Awake() {
        //Getting components
        rBody = GetComponentInChildren<Rigidbody2D>();
        colli = GetComponentInChildren<Collider2D>();
        spriteR = GetComponentInChildren<SpriteRenderer>();
    }

    public override void Death() {
        // Set first so further hits in TakeDamage cannot start a second burst.
        destroyed = true;
        Instantiate(Explosion, transform.position, Quaternion.identity);
        StartCoroutine(StartGenerateBullets());
    }


    //Death function
    IEnumerator StartGenerateBullets() {
        // Disabled rather than destroyed, since the coroutine must keep running on this object.
        rBody.simulated = false;
        spriteR.enabled = false;
        colli.enabled = false;
        for (int i = 0; i < bulletLayer; i++) {
            GenerateBulletsLayer();
            yield return new WaitForSeconds(layerIntervalTime);
        }
        DestroyMe();
    }

    //Generating bullets
    void GenerateBulletsLayer() {
        // Even spacing over a full circle; 8 divisions give 45 degree steps starting along +x.
        float divisionInterval = Mathf.PI * 2 / bulletDivision;
        float currentAngle = 0;

        for (int i = 0; i < bulletDivision; i++) {
            Vector2 bulletDirection;
            bulletDirection.y = Mathf.Sin(currentAngle);
            bulletDirection.x = Mathf.Cos(currentAngle);
            EnemyBullet b = Instantiate(bulletPref);
            b.Shoot(transform.position, bulletDirection);
            currentAngle += divisionInterval;
        }
    }

}
