/*
 * Waits TimeToWait seconds, then invokes the callback whether or not the action is key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaitAction : BossAction
{
    public float TimeToWait;
    public override IEnumerator StartAction(System.Action actionToCall)
    {
        yield return new WaitForSeconds(TimeToWait);
        actionToCall.Invoke();
    }
}
