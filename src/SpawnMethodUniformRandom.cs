/*
 * Makes a fixed number of spawn attempts for one enemy prefab, one attempt per interval, each at a
 * random point in a rectangle. StartSpawn scales the interval by the difficulty and starts the
 * coroutine. An attempt is skipped when the same-type cap is reached or no free point is found,
 * and skipped attempts are not retried.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SpawnMethodUniformRandom: SpawnMethod
{
    public static int MaxOverlapCheckTimes = 50;

    public bool checkOverlapOfTheSameType;
    /// <summary>
    /// When false, the maxOfTheSameType cap is ignored.
    /// </summary>
    public bool checkMaxOfTheSameType = true;
    public int maxOfTheSameType = 10;
    public float overlabCheckRadius = 1f;
    public float spawnInterval = 0.5f;
    public int spawnNumber = 5;
    public Vector2 enemySeedRange;

    public Vector2 spawnRangeBottomLeft;
    public Vector2 spawnRangeUpRight;
    private readonly Vector2 InvalidPos = new Vector2(999900f, 999900f);

    public override void OnInspectorSpawn()
    {
    }

    public override void StartSpawn()
    {
        // Scaled on every call, so calling StartSpawn again compounds the factor.
        this.spawnInterval *= Difficulty.spawnInterval;
        StartCoroutine(this.SpawnCoroutine());
    }

    protected IEnumerator SpawnCoroutine()
    {
        // Example: 5 attempts with a 0.5 s interval run at 0, 0.5, 1.0, 1.5 and 2.0 s. The
        // coroutine ends at 2.5 s because it also waits after the last attempt.
        for (int i = 0; i < this.spawnNumber; i++)
        {
            if (!this.checkMaxOfTheSameType || this.ExistingEnemiesCount() < this.maxOfTheSameType)
            {
                Vector2 point = this.NextPosition();

                // A failed search spends this attempt without spawning.
                if (point != this.InvalidPos)
                {
                    var eneGO = Instantiate(this.enemyPref, point, Quaternion.identity);
                    var eneScript = eneGO.GetComponent<Enemy>();
                    eneScript.InitializeWaveManagerScript(this.waveRef.managerRef);
                    eneScript.InitializeWithSeed(UnityEngine.Random.Range(this.enemySeedRange.x, this.enemySeedRange.y));
                }
            }

            yield return new WaitForSeconds(this.spawnInterval);
        }
    }

    protected Vector2 NextPosition()
    {
        Vector2 point = new Vector2(UnityEngine.Random.Range(this.spawnRangeBottomLeft.x, this.spawnRangeUpRight.x),
            UnityEngine.Random.Range(this.spawnRangeBottomLeft.y, this.spawnRangeUpRight.y));

        int safeExit = 0;
        // Each re-roll draws both axes again across the whole rectangle. The loop stops once a
        // point clears the radius or the retry limit is reached.
        while (this.checkOverlapOfTheSameType && (CheckOverlaping(point, this.overlabCheckRadius) && safeExit < MaxOverlapCheckTimes))
        {
            safeExit++;
            point = new Vector2(UnityEngine.Random.Range(this.spawnRangeBottomLeft.x, this.spawnRangeUpRight.x),
                UnityEngine.Random.Range(this.spawnRangeBottomLeft.y, this.spawnRangeUpRight.y));
        }

        return safeExit < MaxOverlapCheckTimes ? point : this.InvalidPos;
    }
}
