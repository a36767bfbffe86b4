/*
 * Boss action that instantiates each spawn entry TimesToSpawn times, waiting DelayBetweenSpawn
 * before each copy, and attaches a WaitForDeath to every copy. Each destruction reports to
 * OnSpawnDestroyed, which completes a key action once all planned copies are gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnerAction : BossAction
{
    private int deathCount;

    public List<Spawn> SpawnList;

    public SpawnerAction()
    {
        // New components start with one default entry spawning once.
        SpawnList = new List<Spawn>() { new Spawn() };
    }
    public override IEnumerator StartAction(System.Action actionToCall)
    {
        deathCount = 0;
        foreach (var spawn in SpawnList)
        {
            for (int i = 0; i < spawn.TimesToSpawn; i++)
            {
                yield return new WaitForSeconds(spawn.DelayBetweenSpawn);
                // Placed wherever the prefab itself sits; no position is passed.
                var spawned = GameObject.Instantiate(spawn.ObjectToSpawn);
                var deathWatch = spawned.AddComponent<WaitForDeath>();
                // OnDestroy fires on any destruction, including scene unload, so each counts
                // toward completion.
                deathWatch.ActionToCallWhenDestroyed = delegate { OnSpawnDestroyed(actionToCall); };
            }

        }
    }

    private void OnSpawnDestroyed(System.Action actionToCall)
    {
        deathCount++;
        // Completes only when deaths equal the total planned spawns, e.g. entries of 3 and 2 need
        // 5 deaths. Each run counts from zero.
        if (IsKey && deathCount - GetEnemyCount() == 0)
        {
            actionToCall.Invoke();
        }
    }

    private int GetEnemyCount()
    {
        int enemyCount = 0;
        foreach (var spawn in SpawnList)
        {
            enemyCount += spawn.TimesToSpawn;
        }

        return enemyCount;
    }

    private void AddSpawn()
    {
        SpawnList.Add(new Spawn());
    }

    private void RemoveSpawn(Spawn spawn)
    {
        SpawnList.Remove(spawn);
    }

    [System.Serializable]
    public class Spawn
    {
        public float DelayBetweenSpawn;
        public GameObject ObjectToSpawn;
        public int TimesToSpawn = 1;

    }
}
