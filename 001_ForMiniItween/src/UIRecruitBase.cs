/*
 * Shows the panel by reparenting it under trans and moving it to local x 0; hides it by moving it
 * to local x 100.
 */
using UnityEngine;

public class UIRecruitBase : MonoBehaviour
{
    public virtual void SetVisible(bool visible, Transform trans)
    {
        if (visible)
        {
            transform.parent = trans;
        }

        Vector3 pos = transform.localPosition;
        pos.x = !visible ? 100 : 0;
        transform.localPosition = pos;
    }
}
