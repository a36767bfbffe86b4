/*
 * Enemy that appears at a random X inside xRange at StartYPosition, sinks at the inherited speed
 * to minYPosition, then fires from its active cannons on a repeating timer. FixedUpdate moves it
 * only while in MoveToY. Reaching the floor switches the state and schedules ShootOnce, and Death
 * cancels that schedule before the base death runs.
 */
using UnityEngine;
public class ArtilleryAnchor : Enemy
{
    public EnemyBullet bulletPref;
    public Vector2 xRange;
    /// <summary>
    /// Range bounds only the inspector. InitializeCannons and ShootOnce both treat anchorNum as a
    /// count of leading entries in cannons, so cannons needs at least anchorNum elements.
    /// </summary>
    [Range(1, 3)]
    public int anchorNum = 1;
    public Transform[] cannons;
    private Vector2 startingPosition;
    private enum MoveState
    {
        MoveToY,
        Shooting,
    }
    private MoveState state;
    private float StartXPosition;
    public float StartYPosition;
    public float minYPosition;
    public Vector2 shootingDirection;
    public float pauseTimeBeforeShoot = 1f;
    public float shootInterval = 1f;
    void Start()
    {
        state = MoveState.MoveToY;
        SetInitialTarget();
        InitializeCannons();
        // The float overload of Random.Range includes both ends of xRange.
        StartXPosition = Random.Range(xRange.x, xRange.y);
        startingPosition = new Vector2(StartXPosition, StartYPosition);
        transform.position = startingPosition;
    }

    void FixedUpdate()
    {
        switch (state)
        {
            case MoveState.MoveToY:
                MoveToY();
                break;
            default:
                break;
        }
    }

    void InitializeCannons()
    {
        for (int i = 0; i < cannons.Length; i++)
        {
            if (i < anchorNum)
            {
                cannons[i].gameObject.SetActive(true);
            }
            else
            {
                cannons[i].gameObject.SetActive(false);
            }
        }
    }
    void MoveToY()
    {
        Vector3 pos = transform.position;
        // Falls at speed until it reaches minYPosition.
        pos.y -= Time.fixedDeltaTime * speed;
        if (pos.y <= minYPosition)
        {
            pos.y = minYPosition;
            state = MoveState.Shooting;
            transform.position = pos;
            StartShoot();
            return;
        }
        transform.position = pos;
    }

    void StartShoot()
    {
        InvokeRepeating("ShootOnce", pauseTimeBeforeShoot, shootInterval);
    }

    void ShootOnce()
    {
        for (int i = 0; i < anchorNum; i++)
        {
            EnemyBullet bullet = Instantiate(bulletPref);
            // Speed is half the horizontal gap to the ship, with its sign flipped: a ship at x =
            // -4 and an anchor at x = 2 give -(-6)/2 = 3. A ship to the right gives a negative
            // speed, which sends the bullet against shootingDirection.
            float bulletSpeed = (-(ShipMovement.Instance.transform.position.x - transform.position.x))/2;
            // This must be set before Shoot, because EnemyBulletRegular.Shoot builds the velocity
            // from defaultSpeed, so the bullet prefab needs an EnemyBulletRegular component.
            bullet.GetComponent<EnemyBulletRegular>().defaultSpeed = bulletSpeed;
            bullet.Shoot(cannons[i].position, shootingDirection);
        }
    }

    public override void Death()
    {
        CancelInvoke();
        base.Death();
    }
}
