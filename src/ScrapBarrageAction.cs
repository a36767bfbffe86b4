/*
 * Endless boss ability cycle: after a random wait it shows a charge effect, fires the scrap gun as
 * a shotgun a growing number of times while the boss's ShootAction guns are silenced, then slides
 * the big gun out, fires it and slides it back. StopGunFire does the silencing by clearing
 * canShoot on every gun of every ShootAction in all stages, then restoring it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ScrapBarrageAction : AbilityAction{
    [SerializeField]
    private GameObject bullet;
    [SerializeField]
    private GameObject chargeParticle;
    [SerializeField]
    private Gun scrapGun;
    [SerializeField]
    private Gun bigBulletGun;
    [SerializeField]
    private float chargeDuration = .1f;


    private int timesToShoot = 1;

    public override IEnumerator StartAction(System.Action actionToCall) {
        if (scrapGun == null){
            yield break;
        }
        // Forced so each Shoot takes the charged burst path.
        scrapGun.isShotgun = true;
        while(true){
            // Int Range excludes the max, so 5 to 24 whole seconds.
            yield return new WaitForSeconds(Random.Range(5, 25));
            if (chargeParticle) {
                Instantiate(chargeParticle, transform.position, Quaternion.identity);
            }

            yield return new WaitForSeconds(chargeDuration);
            StartCoroutine(StopGunFire(chargeDuration));
            for(int i = 0; i<timesToShoot; i++){
                scrapGun.Shoot();
                yield return new WaitForSeconds(1f);
            }
            StartCoroutine(StopGunFire(3f));
            StartCoroutine(bigBulletGun.BigBulletAnimateOut(delegate() {
                bigBulletGun.Shoot();
                StartCoroutine(bigBulletGun.BigBulletAnimateIn());
            }));
            // Bursts per cycle grow 1, 2, 3 and so on.
            timesToShoot++;
        }
    }

    IEnumerator StopGunFire(float seconds){
        var boss = gameObject.GetComponent<Boss>();
        foreach(var stage in boss.Stages)
        {
            foreach(var action in stage.Actions)
            {
                // Exact type match, so subclasses of ShootAction are left firing.
                if (action.GetType() != typeof(ShootAction)) { continue; }

                var shootingAction = (ShootAction)action;
                foreach (var gun in shootingAction.EquippedGuns)
                {
                    gun.canShoot = false;
                }
            }
        }
        
        // Overlapping calls each restore all guns when their own wait ends.
        yield return new WaitForSeconds(seconds);

        foreach (var stage in boss.Stages)
        {
            foreach (var action in stage.Actions)
            {
                if (action.GetType() != typeof(ShootAction)) { continue; }

                var shootingAction = (ShootAction)action;
                foreach (var gun in shootingAction.EquippedGuns)
                {
                    gun.canShoot = true;
                }
            }
        }
    }
}
