/*
 * Base for timed effects attached as child objects. PutBuffOn checks the target, parents the buff
 * to it and starts it. Update and FixedUpdate then run the hooks only while a target is set. A
 * positive buffLastTime ends and destroys the buff once that many seconds have passed. Subclasses
 * override the applicability check and the start, end and update hooks.
 */
using UnityEngine;


/** Basic implementation of Buff.
 */

public class BuffBasic : MonoBehaviour
{
	protected GameObject affectedObject;
    public float buffLastTime = 0;
    /// <summary>
    /// -1 marks a buff not yet applied; PutBuffOn resets it to 0.
    /// </summary>
    protected float lastTimeCounter = -1;

    virtual public void Update()
    {
        if (affectedObject != null)
        {
            OnBuffUpdate(Time.deltaTime);
            // A duration of zero or less never expires, so such a buff lasts until RemoveBuff is
            // called.
            if (buffLastTime > 0)
            {
                lastTimeCounter += Time.deltaTime;
                if (lastTimeCounter >= buffLastTime)
                {
                    OnBuffEnd();
                    Destroy(this.gameObject);
                }
            }
        }
    }

    virtual public void FixedUpdate()
    {
        if (affectedObject != null)
        {
            OnBuffFixedUpdate(Time.fixedDeltaTime);
        }
    }

    public bool PutBuffOn(GameObject obj)
    {
        bool buffApplicable = CheckBuffApplicable(obj);
        if (buffApplicable)
        {
            transform.SetParent(obj.transform);
            transform.localPosition = Vector2.zero;
            lastTimeCounter = 0;
            // affectedObject is set before OnBuffStart so the hook can read it.
            this.affectedObject = obj;
            OnBuffStart();
        }
        else
        {
            // A rejected buff destroys its own object, so callers should pass a fresh instance.
            Destroy(this.gameObject);
        }
        return buffApplicable;
    }

    public void RemoveBuff()
    {
        OnBuffEnd();
        transform.SetParent(null);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// The base version rejects everything, so only subclasses that override this can be applied.
    /// </summary>
    public virtual bool CheckBuffApplicable(GameObject obj)
    {
        return false;
    }

    protected virtual void OnBuffStart()
    {
    }

    protected virtual void OnBuffEnd()
    {
    }

    protected virtual void OnBuffUpdate(float deltaTime)
    {
    }

    protected virtual void OnBuffFixedUpdate(float deltaTime)
    {
    }
}
