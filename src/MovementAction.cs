/*
 * Boss movement that visits screen-percentage points in order by setting a rigidbody velocity,
 * waiting the computed travel time, then stopping; Repeat loops forever, otherwise a key action
 * reports completion.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MovementAction : BossAction
{   
    public List<Vector2> Maneuvers;
    public bool Repeat;
    public bool ShowManeuvers;
    public float Speed;

    public MovementAction()
    {
        Maneuvers = new List<Vector2>() { Vector2.zero };
    }
    public override IEnumerator StartAction(System.Action actionToCall)
    {
        do
        {
            // ToList iterates a copy, so edits to Maneuvers do not disturb a running pass.
            foreach (var point in Maneuvers.ToList())
            {            
                yield return new WaitForSeconds(MoveToPoint(point));
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            }
        }
        while (Repeat);

        if (IsKey)
            actionToCall.Invoke();
    }

    private void AddManeuver()
    {
        Maneuvers.Add(new Vector2());
    }

    private void RemoveManeuver(Vector2 maneuver)
    {
        Maneuvers.Remove(maneuver);
    }

    private float MoveToPoint(Vector2 point)
    {
        Vector2 worldPos = BUtils.PercentageToWorldPosition(point);
        Vector2 dir = worldPos - (Vector2)transform.position;
        GetComponent<Rigidbody2D>().velocity = dir.normalized * Speed;

        // Travel time at constant speed: 6 units at Speed 3 returns 2 seconds.
        return dir.magnitude / Speed;
    }
}
