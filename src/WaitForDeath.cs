/*
 * Runs the stored callback from OnDestroy when one has been set.
 */
using UnityEngine;

public class WaitForDeath : MonoBehaviour
{   
    public System.Action ActionToCallWhenDestroyed;
    private void OnDestroy()
    {
        if (ActionToCallWhenDestroyed != null)
            ActionToCallWhenDestroyed();
    }
}
