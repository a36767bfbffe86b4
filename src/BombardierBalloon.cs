/*
 * Enemy that sinks at moveToYSpeed until it reaches minYPosition, then drifts left at the
 * inherited speed while dropping bullets straight down from spawnPoint. Arriving at minYPosition
 * is the only switch to Leaving, and it also schedules ShootOnce to repeat every shootInterval
 * seconds after a first pause of pauseTimeBeforeShoot.
 */
using UnityEngine;

public class BombardierBalloon : Enemy
{
    public EnemyBullet bulletPref;
    public GameObject spawnPoint;

    private enum MoveState
    {
        MoveToY,
        Leaving,
    }
    private MoveState state;

    public float minYPosition;
    public float moveToYSpeed = 1f;
    public float pauseTimeBeforeShoot = 1f;
    public float shootInterval = 1f;
    void Start()
    {
        state = MoveState.MoveToY;
        SetInitialTarget();
    }

    void FixedUpdate()
    {
        switch (state)
        {
            case MoveState.MoveToY:
                MoveToY();
                break;
            case MoveState.Leaving:
                Leaving();
                break;
            default:
                break;
        }
    }

    void MoveToY()
    {
        Vector3 pos = transform.position;
        pos.y -= moveToYSpeed * Time.fixedDeltaTime;
        if (pos.y <= minYPosition)
        {
            // Clamping to minYPosition keeps the drop height exact even when the last step
            // overshoots it.
            pos.y = minYPosition;
            state = MoveState.Leaving;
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

    void Leaving()
    {
        Vector3 pos = transform.position;
        pos.x -= speed * Time.fixedDeltaTime;
        transform.position = pos;
    }

    void ShootOnce()
    {
        EnemyBullet bullet = Instantiate(bulletPref);
        bullet.Shoot(spawnPoint.transform.position, Vector2.down);
    }
}
