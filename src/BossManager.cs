/*
 * Holds the boss list and a static Singleton set in Awake; on Start it spawns the first entry's
 * prefab at the screen percentage stored on that entry's Boss component.
 */
using System.Collections.Generic;
using UnityEngine;


public class BossManager : MonoBehaviour
{
    public List<BossEntry> Bosses;

    public static BossManager Singleton { get; private set; }

    private void Awake()
    {
        Singleton = this;
    }
    private void Start()
    {
        SpawnBoss(Bosses[0]);
    }

    public void SpawnBoss(BossEntry boss)
    {
        Vector2 pos = BUtils.PercentageToWorldPosition(boss.BossScriptRef.ScreenCoordsToSpawn);
        GameObject.Instantiate(boss.Boss, pos, Quaternion.identity);
    }
}

[System.Serializable]
public class BossEntry
{
    public GameObject Boss;
    public Boss BossScriptRef;
}
