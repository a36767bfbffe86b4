using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the level's waves in order and keeps the enemies on screen per type, which the spawn
/// methods read for their caps and overlap checks. The level is won after the last wave.
/// </summary>
public class WaveManager : MonoBehaviour
{
    [Serializable]
    public class Wave
    {
        public float waveLength;
        public List<SpawnMethod> spawnMethods = new List<SpawnMethod>();
        [NonSerialized]
        public WaveManager managerRef;
    }

    public List<Wave> waves = new List<Wave>();
    public float totalLevelTime;
    public float totalTimeUsed;
    public Dictionary<string, List<GameObject>> EnemiesOnScreen = new Dictionary<string, List<GameObject>>();

    void Awake()
    {
        // Summed here so that ProgressManager can read it in its Start.
        foreach (Wave wave in waves)
        {
            totalLevelTime += wave.waveLength;
        }
    }

    void Start()
    {
        StartCoroutine(PlayWaves());
    }

    void Update()
    {
        totalTimeUsed += Time.deltaTime;
    }

    IEnumerator PlayWaves()
    {
        foreach (Wave wave in waves)
        {
            wave.managerRef = this;
            foreach (SpawnMethod spawnMethod in wave.spawnMethods)
            {
                spawnMethod.Initialize(wave);
                spawnMethod.StartSpawn();
            }
            yield return new WaitForSeconds(wave.waveLength);
        }
        ShipMovement.Instance.YouWon();
    }

    public void AddToScreenList(string enemyType, GameObject enemy)
    {
        if (!EnemiesOnScreen.ContainsKey(enemyType))
        {
            EnemiesOnScreen[enemyType] = new List<GameObject>();
        }
        EnemiesOnScreen[enemyType].Add(enemy);
    }

    public void RemoveFromScreenList(string enemyType, GameObject enemy)
    {
        if (EnemiesOnScreen.ContainsKey(enemyType))
        {
            EnemiesOnScreen[enemyType].Remove(enemy);
        }
    }
}
