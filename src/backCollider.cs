/*
 * A cleanup zone: enemies entering its trigger are removed through their DestroyMe, and enemy
 * bullets are destroyed outright.
 */
using UnityEngine;

public class backCollider : MonoBehaviour
{

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Enemy")
        {

            col.gameObject.GetComponent<Enemy>().DestroyMe();
        }

        if (col.gameObject.tag == "EnemyBullet")
        {
            Destroy(col.gameObject);
        }
    }
}
