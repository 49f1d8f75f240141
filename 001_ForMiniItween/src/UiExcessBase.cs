/*
 * Base for UI parts that hide by setting local x to 100 and show by setting it back to 0.
 */
using UnityEngine;

public abstract class UIExcessBase : MonoBehaviour
{

    public virtual void SetVisible(bool visible)
    {
        Vector3 pos = transform.localPosition;
        pos.x = visible ? 0 : 100;
        transform.localPosition = pos;
    }
}
