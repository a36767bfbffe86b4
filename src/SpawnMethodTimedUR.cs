/*
 * Spawns one enemy prefab at random points inside a rectangle, releasing one enemy per interval
 * until a time limit. Initialize scales the interval by the difficulty and can stretch the run
 * over the whole wave. StartSpawn launches a per-frame coroutine. That coroutine keeps a queue of
 * owed enemies and spawns at most one per frame while the same-type count is under the cap. A
 * spawn whose position search fails stays queued for a later frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SpawnMethodTimedUR:SpawnMethod
{
    public static int MaxOverlapCheckTimes = 50;

    public bool checkOverlapOfTheSameType;
    public int maxOfTheSameType = 10;
    public float overlabCheckRadius = 1f;
    public float spawnInitialDelay = 5f;
    public float spawnInterval = 0.5f;
    public float spawnLastTime = 5f;
    public bool spawnOverWave = true;
    public Vector2 enemySeedRange;

    /// <summary>
    /// Enemies whose spawn time has passed but that are not yet placed, because of the cap or a
    /// failed position search.
    /// </summary>
    private int queuedEnemies;

    public Vector2 spawnRangeBottomLeft;
    public Vector2 spawnRangeUpRight;
    /// <summary>
    /// Sentinel returned by NextPosition when every attempt overlapped.
    /// </summary>
    private readonly Vector2 InvalidPos = new Vector2(999900f, 999900f);

    public override void Initialize(WaveManager.Wave wave)
    {
        // Scales in place, so each extra call multiplies again. With 0.5 and a difficulty factor
        // of 2, the interval becomes 1.
        this.spawnInterval *= Difficulty.spawnInterval;

        base.Initialize(wave);

        // Example: an interval of 1 and a waveLength of 30 give a first enemy queued at 1 s and
        // one more per second until 30 s.
        if (this.spawnOverWave)
        {
            this.spawnLastTime = this.waveRef.waveLength;
            this.spawnInitialDelay = this.spawnInterval;
        }
    }

    public override void OnInspectorSpawn()
    {
    }

    public override void StartSpawn()
    {
        StartCoroutine(this.SpawnCoroutine());
    }

    protected IEnumerator SpawnCoroutine()
    {
        float time = 0f;

        yield return new WaitForSeconds(this.spawnInitialDelay);
        time += this.spawnInitialDelay;

        float nextNewTime = time;
        this.queuedEnemies = 0;
        // Time counts from the coroutine's start, including the initial delay.
        while (time <= this.spawnLastTime)
        {
            // nextNewTime advances by only one interval per frame, so at most one enemy is queued
            // each frame.
            if (time >= nextNewTime)
            {
                this.queuedEnemies++;
                nextNewTime += this.spawnInterval;
            }

            if (this.ExistingEnemiesCount() < this.maxOfTheSameType && this.queuedEnemies > 0)
            {
                Vector2 point = this.NextPosition();
                if (point != this.InvalidPos)
                {
                    var eneGO = Instantiate(this.enemyPref, point, Quaternion.identity);
                    var eneScript = eneGO.GetComponent<Enemy>();
                    eneScript.InitializeWaveManagerScript(this.waveRef.managerRef);
                    eneScript.InitializeWithSeed(UnityEngine.Random.Range(this.enemySeedRange.x, this.enemySeedRange.y));
                    this.queuedEnemies -= 1;
                }
            }

            yield return new WaitForEndOfFrame();
            // Time is added after the frame ends, so the first pass sees exactly
            // spawnInitialDelay.
            time += Time.deltaTime;
        }
    }

    protected Vector2 NextPosition()
    {
        Vector2 point = new Vector2(UnityEngine.Random.Range(this.spawnRangeBottomLeft.x, this.spawnRangeUpRight.x),
            UnityEngine.Random.Range(this.spawnRangeBottomLeft.y, this.spawnRangeUpRight.y));

        int safeExit = 0;
        // Re-rolls only while overlap checking is on, giving up after MaxOverlapCheckTimes
        // re-rolls.
        while (this.checkOverlapOfTheSameType && (CheckOverlaping(point, this.overlabCheckRadius) && safeExit < MaxOverlapCheckTimes))
        {
            safeExit++;
            point = new Vector2(UnityEngine.Random.Range(this.spawnRangeBottomLeft.x, this.spawnRangeUpRight.x),
                UnityEngine.Random.Range(this.spawnRangeBottomLeft.y, this.spawnRangeUpRight.y));
        }

        return safeExit < MaxOverlapCheckTimes ? point : this.InvalidPos;
    }
}
