/*
 * Base component for enemy spawn strategies. Initialize caches the prefab's Enemy script and the
 * owning wave, and subclasses then override StartSpawn to run their own timing. Both helpers look
 * up the wave manager's live enemies of the prefab's enemyType. Initialize must run before either
 * helper, because both dereference waveRef and enemyPrefScript.
 */
using System;
using UnityEngine;

[Serializable]
public class SpawnMethod:MonoBehaviour
{
    public GameObject enemyPref;
    [SerializeField]
    protected Enemy enemyPrefScript;
    /// <summary>
    /// Not serialized, so this is only set at runtime by Initialize.
    /// </summary>
    [NonSerialized]
    protected WaveManager.Wave waveRef;

    public virtual void Initialize(WaveManager.Wave wave)
    {
        this.enemyPrefScript = this.enemyPref.GetComponent<Enemy>();
        this.waveRef = wave;
    }

    public virtual void StartSpawn()
    {
    }

    protected int ExistingEnemiesCount()
    {
        if (!this.waveRef.managerRef.EnemiesOnScreen.ContainsKey(this.enemyPrefScript.enemyType))
            return 0;

        var sameTypeEnemies = this.waveRef.managerRef.EnemiesOnScreen[this.enemyPrefScript.enemyType];
        return sameTypeEnemies.Count;
    }

    /// <summary>
    /// Vector3.Distance turns newPos into a Vector3 with z = 0, so an enemy's z offset adds to the
    /// measured distance.
    /// </summary>
    protected bool CheckOverlaping(Vector2 newPos, float radius)
    {
        if (!this.waveRef.managerRef.EnemiesOnScreen.ContainsKey(this.enemyPrefScript.enemyType))
            return false;

        var sameTypeEnemies = this.waveRef.managerRef.EnemiesOnScreen[this.enemyPrefScript.enemyType];
        for (int i = 0; i < sameTypeEnemies.Count; i++)
        {
            if (Vector3.Distance(sameTypeEnemies[i].transform.position, newPos) < radius)
                return true;
        }

        return false;
    }

    public virtual void OnInspectorSpawn()
    {
    }
}
