/*
 * Slows the player for two seconds: bullet speed rate 0.2 and ship speed a fifth, then restores
 * the saved speed; never calls its callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeStopAction: AbilityAction{
    public override IEnumerator StartAction(System.Action actionToCall) {
        ShipAttacking sa = ShipAttacking.Singleton;
        ShipMovement sm = ShipMovement.Instance;
        float oldSpeed = sm.speed;
        sa.bulletSpeedRate = 0.2f;
        sm.speed *= 0.2f;
        yield return new WaitForSeconds(2);
        sa.bulletSpeedRate = 1f;
        sm.speed = oldSpeed;
        yield return null;
    }
}
