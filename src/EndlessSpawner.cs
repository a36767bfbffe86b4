/*
 * Spawns a random prefab from Enemies at (13, 0, 0) on a timer that shortens over time. Spawning
 * begins once initialWait plus eight seconds has passed, and the first spawn follows about one
 * second later. After that, spawns come every orgSpawn seconds, and orgSpawn keeps shrinking by
 * rateOfIncrease per second until it is no longer above fastestRate.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndlessSpawner : MonoBehaviour {

    public List<GameObject> Enemies = new List<GameObject>();
    public float initialWait;
    public float SpawnInterval;
    float orgSpawn;
    bool startSpawning;
    public float rateOfIncrease;
    public float fastestRate;

    // Use this for initialization
    void Start () {
        orgSpawn = SpawnInterval;
        initialWait += 8;
    }

    // Update is called once per frame
    void Update () {
        initialWait = initialWait - (1 * Time.deltaTime);

        if (initialWait < 0)
        {
            if (!startSpawning)
            {
                SpawnInterval = 1f;
            }
            startSpawning = true;

        }
        if (startSpawning)
        {
            SpawnInterval -= (1 * Time.deltaTime);
            if (SpawnInterval < 0)
            {
                int index = UnityEngine.Random.Range(0, Enemies.Count);
                Instantiate(Enemies[index], new Vector3(13f,0,0), Quaternion.identity);
                SpawnInterval = orgSpawn;
            }
            // Example: orgSpawn 3, rateOfIncrease 0.1 and fastestRate 1 bring the interval to
            // about 1 s after 20 s of spawning, and the last step can end slightly below
            // fastestRate.
            if (orgSpawn > fastestRate)
            {
                orgSpawn -= rateOfIncrease * Time.deltaTime;
            }
        }
    }
}
