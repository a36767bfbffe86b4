/*
 * Flock enemy that spawns a random or seeded number of unit children at pattern points and drives
 * them all by setting their rigidbody velocities. A coroutine moves the flock horizontally to
 * firstPauseX, pauses and fires, moves once more in a random non-rightward direction, fires again,
 * then accelerates left forever. Units are tracked in an array whose destroyed entries compare
 * equal to null, and once every entry is null the flock removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CorsairCrow : Enemy
{
    public GameObject corsairCrowUnitPref;

    //X position where the crows make their first pause
    public float firstPauseX;

    public Transform[] patternPosition;
    public float secMoveDistance;
    public float chargeAccelerate = 1f;
    public int maxSpawnNumber = 8;
    public int minSpawnNumber = 5;
    public float pauseTime = 2f;


    /// <summary>
    /// Stays -1 unless InitializeWithSeed sets it, which must happen before Start to take effect.
    /// </summary>
    private int spawnNumber = -1;
    private CorsairCrowUnit[] units;

    void Start()
    {
        SpawnAllUnits();
        StartCoroutine(MovementCoroutine());
    }

    void Update()
    {
        CheckChildrenAlive();
    }

    IEnumerator MovementCoroutine()
    {
        //First move
        Vector2 firstTarget = transform.position;
        firstTarget.x = firstPauseX;
        Vector2 dist = firstTarget - (Vector2)transform.position;
        Vector2 desiredVelocity = dist.normalized * speed;
        // Time to cover the gap at constant speed, e.g. 6 units at speed 3 takes 2 seconds.
        float time = dist.magnitude / speed;

        //Move!!!!!
        SetVelAll(desiredVelocity);
        yield return new WaitForSeconds(time);

        SetVelAll(Vector2.zero);
        yield return new WaitForSeconds(pauseTime / 2);

        Shoot();
        yield return new WaitForSeconds(pauseTime / 2);

        //Seconds move
        Vector2 nextMove = Random.insideUnitCircle.normalized * secMoveDistance;
        // Flipping x keeps the second move leftward or vertical.
        if (nextMove.x > 0)
        {
            nextMove.x = -nextMove.x;
        }

        desiredVelocity = nextMove.normalized * speed;
        time = nextMove.magnitude / speed;

        //Move!!!!!
        SetVelAll(desiredVelocity);
        yield return new WaitForSeconds(time);

        SetVelAll(Vector2.zero);
        yield return new WaitForSeconds(pauseTime / 2);

        Shoot();
        yield return new WaitForSeconds(pauseTime / 2);


        //Charge
        while (true)
        {
            // Adds chargeAccelerate units per second of leftward speed each physics step.
            AddChargeSpeed();
            yield return new WaitForFixedUpdate();
        }
    }

    void SpawnAllUnits()
    {
        if (spawnNumber <= 0)
        {
            // Int Random.Range excludes the max: 5 to 8 yields 5, 6 or 7.
            spawnNumber = Random.Range(minSpawnNumber, maxSpawnNumber);
        }

        units = new CorsairCrowUnit[spawnNumber];

        for (int i = 0; i < spawnNumber; i++)
        {
            // patternPosition needs at least spawnNumber entries; each unit is parented to its
            // point.
            GameObject unitObject = Instantiate(corsairCrowUnitPref, Vector3.zero, Quaternion.identity, patternPosition[i]);
            unitObject.transform.localPosition = Vector3.zero;
            units[i] = unitObject.GetComponent<CorsairCrowUnit>();
        }
    }

    void SetVelAll(Vector2 v)
    {
        for (int i = 0; i < units.Length; i++)
        {
            if (units[i] != null)
            {
                units[i].rigidBodyRef.velocity = v;
            }
        }
    }

    void Shoot()
    {
        for (int i = 0; i < units.Length; i++)
        {
            if (units[i] != null)
            {
                units[i].Shoot();
            }
        }
    }

    void AddChargeSpeed()
    {
        for (int i = 0; i < units.Length; i++)
        {
            if (units[i] != null)
            {
                units[i].rigidBodyRef.velocity -= Vector2.right * chargeAccelerate * Time.fixedDeltaTime;
            }

        }
    }

    void CheckChildrenAlive()
    {
        for (int i = 0; i < units.Length; i++)
        {
            if (units[i] != null)
            {
                return;
            }
        }
        DestroyMe();
    }

    public override void InitializeWithSeed(float seed)
    {
        // Seed 0 gives minSpawnNumber and 1 gives maxSpawnNumber; 0.5 with 5 and 8 gives 6.5,
        // truncated to 6.
        spawnNumber = (int)Mathf.Lerp(minSpawnNumber, maxSpawnNumber, seed);
    }

    void OnDrawGizmos(){
        for(int i = 0; i<patternPosition.Length; i++){
            Gizmos.DrawSphere(patternPosition[i].position, 0.2f);
        }
    }
}
