/*
 * Spawns one BigMissle prefab at this object's position with no rotation whenever spawnBigMissle
 * is called.
 */
using UnityEngine;

public class BigGunSpawner : MonoBehaviour {

    public GameObject BigMissle;

    public void spawnBigMissle()
    {
        Instantiate(BigMissle, transform.position, Quaternion.identity);
    }
}
