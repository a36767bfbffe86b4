/*
 * Abstract base that marks boss actions as abilities, keeping StartAction abstract.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class AbilityAction : BossAction
{
    public override abstract IEnumerator StartAction(System.Action actionToCall);
}
