/*
 * Runs two ship abilities. Scrap Barrage fires repeated fans of pellets. CastScrapBarrage sets a
 * volley count, and each volley schedules the next one through a 0.1-second coroutine. P-0LLy B0mb
 * is a per-frame state machine driven from Update. CastPollyBomb makes the ship invincible and
 * uncontrollable, lights the fire effect and sets launchActivated, and PollyBombRoutine then
 * dashes the ship forward, brings it back, fades the fire and hands control back. Both abilities
 * depend on the ShipStats and ShipMovement components that Start caches from the same object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ShipAbilities : MonoBehaviour
{
    int AmountOfTimes;
    Vector3 bulletRotation;
    int checkAmountOfTimes;
    public float distanceToLaunch;
    float emissionRate;
    public GameObject FireEffect;
    bool launchActivated;
    Vector3 launchEndPoint;
    bool launchFinished;
    bool launchRetreatActivated;

    [Header("P-0LLy B0mb")]
    public float launchSpeed;
    Vector3 orgPos;
    ParticleSystem ps;
    public float returnSpeed;

    [Header("Scrap Barrage")]
    public GameObject ShotgunPellet;

    ShipMovement SM;
    public GameObject spawnPoint;
    ShipStats SS;

    // Start is called before the first frame update
    void Start()
    {
        SS = GetComponent<ShipStats>();
        SM = GetComponent<ShipMovement>();
    }

    // Update is called once per frame
    void Update()
    {
        PollyBombRoutine();
    }

    public void CastScrapBarrage()
    {
        // Integer Random.Range excludes the maximum, so this is 3 or 4. FireFirstScrapBarrage
        // fires one more volley than this count, giving 4 or 5 volleys.
        AmountOfTimes = Random.Range(3, 5);
        checkAmountOfTimes = 0;
        FireFirstScrapBarrage();
    }

    void FireFirstScrapBarrage()
    {
        var Cycles = 0;
        // Each volley restarts the shared angle at 42 degrees. This pellet and the 11 from the
        // loop step down 7 degrees each, so 12 pellets fan from 42 to -35 degrees.
        bulletRotation = new Vector3(0f, 0f, 42f);
        var pellet = Instantiate(ShotgunPellet, spawnPoint.transform.position, Quaternion.identity);
        pellet.transform.eulerAngles = bulletRotation;
        while (Cycles<11)
        {
            Cycles +=1;
            SpawnScrapBullets();
        }

        // The counter is checked after firing. With a count of 3, volleys fire at counter values
        // 0, 1, 2 and 3.
        if (checkAmountOfTimes < AmountOfTimes)
        {
            checkAmountOfTimes += 1;
            StartCoroutine(WaitToCastScrapBarrage());
        }
    }

    void SpawnScrapBullets()
    {
        var pellet = Instantiate(ShotgunPellet, spawnPoint.transform.position, Quaternion.identity);
        bulletRotation.z -= 7f;
        pellet.transform.eulerAngles = bulletRotation;
    }

    IEnumerator WaitToCastScrapBarrage()
    {
        yield return new WaitForSeconds(0.1f);
        FireFirstScrapBarrage();
    }


    public void CastPollyBomb()
    {
        SS.Invincible = true;
        SM.controlable = false;
        launchEndPoint = new Vector3(transform.position.x + distanceToLaunch, transform.position.y, transform.position.z);
        orgPos = transform.position;
        FireEffect.SetActive(true);
        ps = FireEffect.GetComponent<ParticleSystem>();
        emissionRate = 1000;
        var em = ps.emission;
        em.rateOverTime = emissionRate;
        launchActivated = true;
    }

    IEnumerator DestroyFire()
    {
        yield return new WaitForSeconds(2f);
        FireEffect.SetActive(false);
    }

    void PollyBombRoutine()
    {
        if (launchActivated)
        {
            float step = launchSpeed * Time.deltaTime; // calculate distance to move
            transform.position = Vector3.MoveTowards(transform.position, launchEndPoint, step);

            // MoveTowards lands exactly on the target once it is within one step, so this equality
            // is reached rather than overshot.
            if (transform.position == launchEndPoint)
            {
                launchRetreatActivated = true;
                launchActivated = false;
            }
        }
        else if (launchRetreatActivated)
        {
            float step = returnSpeed * Time.deltaTime; // calculate distance to move
            transform.position = Vector3.MoveTowards(transform.position, orgPos, step);

            // The retreat ends once x is within 1 unit of the start, not on exact arrival.
            if (transform.position.x < orgPos.x + 1f)
            {
                launchFinished = true;
                launchRetreatActivated = false;
            }
        }
        else if (launchFinished)
        {
            // While the effect stays visible, every frame lowers the emission by 100 and starts
            // another 2-second DestroyFire. The first one to finish hides the effect, which ends
            // this branch.
            if (FireEffect.activeSelf)
            {
                var em = ps.emission;
                emissionRate -= 100f;
                em.rateOverTime = emissionRate;
                SS.Invincible = false;
                SM.controlable = true;
                StartCoroutine(DestroyFire());
            }
        }
    }


}
