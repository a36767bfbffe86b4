/*
 * Turret enemy that glides to stayPosition and fires two self-scheduling weapons via Invoke: a
 * flak shell leftward at random intervals and an aimed vulcan bullet at a fixed period. Update
 * aims the mini cannon at the player found in Start, and the vulcan reuses that direction.
 */
using UnityEngine;

public class FlakCannonFlunky : Enemy
{
    public FlakCannon bulletPref;
    public GameObject bulletSpawnPos;

    public GameObject bulletSpawnPosVulcan;
    public GameObject MiniCannonPivot;

    public EnemyBullet bulletVulcan;

    //Move related
    public Vector2 shootInvervalRange;
    public Vector2 stayPosition;
    public int VulcanBulletSpeed;
    public Animator bigCannonAnim; 

    /// <summary>
    /// Distance within which the turret counts as arrived and stops moving.
    /// </summary>
    private readonly float Error = 0.01f;

    //Shoot
    private Vector2 shootDirection = Vector3.left;
    public float shootIntiialDelay = 1f;

    // Use this for initialization
    void Start()
    {
        SetInitialTarget();
        Invoke("Shoot", shootIntiialDelay);
        Invoke("ShootVulcanBullet", shootIntiialDelay);
    }

    // Update is called once per frame
    void Update()
    {
        //Rotate MiniCannon
        shootDirection = target.transform.position - transform.position;
        shootDirection.Normalize();
        MiniCannonPivot.transform.right = shootDirection;
        //End!
    }

    void FixedUpdate()
    {
        Moving();
    }

    void Moving()
    {
        Vector2 offset = stayPosition - (Vector2)transform.position;

        //If the offset magnitude is larger than error
        if (offset.magnitude > Error)
        {
            //Get expectmovement
            Vector3 expectMovementOffset = offset.normalized * Mathf.Abs(speed) * Time.fixedDeltaTime;

            //Cap!
            if (expectMovementOffset.magnitude > offset.magnitude)
            {
                //Directrly snap
                Vector3 stayPositionSnap = stayPosition;
                stayPositionSnap.z = transform.position.z;
                transform.position = stayPositionSnap;
            }
            else
            {
                //Move it
                transform.position +=
                    expectMovementOffset
                    ;
            }
        }
    }

    public void Shoot()
    {
        FlakCannon bullet = Instantiate<FlakCannon>(bulletPref);
        bullet.Shoot(bulletSpawnPos.transform.position, Vector2.left);
        bigCannonAnim.SetTrigger("fire");

        // Reschedules itself, each delay drawn between shootInvervalRange.x and .y.
        Invoke("Shoot", Random.Range(shootInvervalRange.x, shootInvervalRange.y));
    }

    public void ShootVulcanBullet()
    {
        EnemyBullet bullet = Instantiate<EnemyBullet>(bulletVulcan,
        bulletSpawnPosVulcan.transform.position,
        MiniCannonPivot.transform.rotation);
        bullet.Shoot(bulletSpawnPosVulcan.transform.position, shootDirection);

        // Fixed period of VulcanBulletSpeed seconds between vulcan shots.
        Invoke("ShootVulcanBullet", VulcanBulletSpeed);
    }
}
