/*
 * Flock member exposing its rigidbody for the parent and firing one bullet leftward per Shoot.
 */
using UnityEngine;

public class CorsairCrowUnit : Enemy
{
    public EnemyBullet bulletPref;
    public Rigidbody2D rigidBodyRef;

    public void Shoot()
    {
        EnemyBullet bullet = Instantiate<EnemyBullet>(bulletPref);
        bullet.Shoot(transform.position, Vector2.left);
    }
}
