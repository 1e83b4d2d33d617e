/*
 * Base for pooled objects: an object is ready for reuse when its State is PREPARED and, by
 * default, its GameObject is inactive. Release deactivates the object and Reset activates it
 * again.
 */
using UnityEngine;

public class BMRecycler : MonoBehaviour 
{
    public RECYCLE_STATE State = RECYCLE_STATE.PREPARED;

    public bool IsPrepared
    {
        get { return State == RECYCLE_STATE.PREPARED && IsRecycleable; }
    }
    public virtual bool IsRecycleable
    {
        get { return !gameObject.activeSelf; }
    }

    public virtual void Release()
    {
        gameObject.SetActive(false);
    }

    public virtual void Reset()
    {
        gameObject.SetActive(true);
    }
}
