/*
 * Fires bulletPref at a fixed rate from this position and parents each bullet under the
 * BulletGroup object; canFire pauses firing without stopping the timer.
 */
using UnityEngine;

public class BulletSpawner : MonoBehaviour
{

    public GameObject bulletPref;
    public float bulletRate = 10f;
    public bool canFire = true;
    public BulletSpawner bSpawner;
    GameObject bGroup;



    // Use this for initialization
    void Start()
    {
        bSpawner = this;
        bGroup = GameObject.Find("BulletGroup");
        
        // A bulletRate of 10 gives a 0.1 s first delay and a 0.1 s period; the rate is read only
        // once, in Start.
        float interval = 1.0f / bulletRate;
        InvokeRepeating("FireBullet", interval, interval);
    }

    void FireBullet()
    {
        if (!canFire)
            return;
        GameObject bulletTemp = Instantiate(bulletPref, transform.position, Quaternion.identity);
        bulletTemp.transform.parent = bGroup.gameObject.transform;
    }
}
