/*
 * Base for boss behaviour components; StartAction is a coroutine handed a completion callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class BossAction : MonoBehaviour
{    
    public bool CanBeKey;
    public bool CanBeProtected;

    public bool IsKey;
    public bool IsProtected;

    public abstract IEnumerator StartAction(System.Action actionToCall);
}
