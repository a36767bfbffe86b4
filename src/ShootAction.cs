/*
 * Boss action that makes its guns fire repeatedly via InvokeRepeating at each gun's ShootRate,
 * either all together or one at a time in an endless rotation; it never calls its completion
 * callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShootAction : BossAction
{
    public bool AlternateGuns;
    public float AlternateTime= 1f;

    public List<Gun> EquippedGuns = new List<Gun>();

    public override IEnumerator StartAction(System.Action actionToCall)
    {
        if (AlternateGuns)
        {
            while (true)
            {
                foreach (Gun gun in EquippedGuns)
                {
                    // ShootRate 2 repeats every 0.5 seconds; this gun fires for AlternateTime,
                    // then stops before the next starts.
                    gun.InvokeRepeating("Shoot", 0f, 1 / gun.ShootRate);
                    yield return new WaitForSeconds(AlternateTime);
                    gun.CancelInvoke("Shoot");
                }
            }
        }
        else
        {
            foreach (Gun gun in EquippedGuns)
            {
                gun.InvokeRepeating("Shoot", 0f, 1 / gun.ShootRate);
            }
            yield return new WaitForSeconds(0f);
        }
    }

    private void AddGun()
    {
        EquippedGuns.Add(null);
    }

    private void RemoveGun(Gun gun)
    {
        EquippedGuns.Remove(gun);
    }
}
