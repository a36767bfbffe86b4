using UnityEngine;

/** Add buff by trigger.
 *  The prefab of buff should be set in editor.
 */

public class TriggerAddBuff : MonoBehaviour
{

    public GameObject buffPref;
    public LayerMask ignoreLayer;

    /// <summary>
    /// Checked every physics step while inside; the applicability test prevents stacking the same
    /// buff.
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
    {
        GameObject buffee;
        Rigidbody2D body = col.attachedRigidbody;
        // For this game, the trigger is set to the child object of the object that can be fired,
        // which might not have a rigidbody on it.
        if (body != null)
        {
            buffee = body.gameObject;
        }
        else
        {
            buffee = col.gameObject;
        }

        // Check if the layer can be affected.
        if ((1 << buffee.layer & ignoreLayer.value) != 0)
        {
            return;
        }

        // Check uses the prefab's component so no instance is created for objects that reject the
        // buff.
        if (buffPref.GetComponent<BuffBasic>().CheckBuffApplicable(buffee))
		{
            Debug.Log("Add drag buff on" + buffee.name);
			GameObject buffAdded = Instantiate (buffPref);
            BuffBasic scriptInstance = buffAdded.GetComponent<BuffBasic>();
			scriptInstance.PutBuffOn (buffee);
		}
    }

    void OnTriggerExit2D(Collider2D col)
    {
        GameObject buffee;
        Rigidbody2D body = col.attachedRigidbody;
        // For this game, the trigger is set to the child object of the object that can be fired,
        // which might not have a rigidbody on it.
        if (body != null)
        {
            buffee = body.gameObject;
        }
        else
        {
            buffee = col.gameObject;
        }

        // Check if the layer can be affected.
        if ((1 << buffee.layer & ignoreLayer.value) != 0)
        {
            return;
        }

        // Exit strips every buff on the object, including ones from other sources.
        BuffBasic[] buffs = buffee.GetComponentsInChildren<BuffBasic>();
        foreach (BuffBasic buff in buffs)
        {
            buff.RemoveBuff();
        }
    }
}
