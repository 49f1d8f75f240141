/*
 * Rotates a GameObject about its y axis to a given angle over a set time, eased by MiniItween.
 * RotateTo is the entry point. It removes any earlier BanRotate and V4Delegate tween on the
 * object, then adds and starts a fresh BanRotate, so only the newest rotation drives the object.
 * InnerRotateTo picks the copy of the angle (angle, angle-360 or angle+360) closest to the current
 * y angle and tweens toward it through a delegate that writes only the y Euler angle. It then
 * schedules both the component and the tween to be destroyed once the time is up.
 */
using UnityEngine;

public class BanRotate : MonoBehaviour {
    
    public static void RotateTo(GameObject targetGo,float angle,float time,MiniItween.EasingType aEasingType)
    {
        BanRotate tempCom=targetGo.GetComponent<BanRotate>();
        if(tempCom!=null)
        {
            Destroy(tempCom);
        }
        MiniItween.DeleteType(targetGo, MiniItween.Type.V4Delegate);
        tempCom = targetGo.AddComponent<BanRotate>();
        tempCom.InnerRotateTo(angle, time, aEasingType);
    }

    void InnerRotateTo(float angle,float time, MiniItween.EasingType aEasingType)
    {
        // Each tween step copies the first of the four tweened values into eulerAngles.y and
        // leaves x and z as they are.
        ForMiniItween.ExtraData.V4Delegate myV4Tweener = new ForMiniItween.ExtraData.V4Delegate(
                                                         delegate(V4 v4)
                                                         {
                                                             Vector3 tempRotation = this.transform.eulerAngles;
                                                             tempRotation.y = v4.x;
                                                             this.transform.eulerAngles = tempRotation;
                                                         }
                                                         );
        float target = 0;
        float target1 = angle;
        float target2= angle-360;
        float target3= angle+360;
        // Shifting the angle by one turn either way gives the short way round. Example: with y at
        // 350 and angle 10, the distances are 340, 700 and 20, so the target is 370 and the object
        // turns 20 degrees instead of 340.
        int nearestIndex=WhichIsNearest(target1,target2,target3,transform.eulerAngles.y);
        switch(nearestIndex)
        {
            case 1:
                target = target1;
                break;
            case 2:
                target = target2;
                break;
            case 3:
                target = target3;
                break;
            default:
                Debug.LogError("error");
                break;
        }
        

        MiniItween tempItween=MiniItween.V4DelegateFromTo(gameObject, new V4(transform.eulerAngles.y, 0, 0, 0), new V4(target, 0, 0, 0), time, aEasingType, myV4Tweener);

        // Both removals are timed to the tween length, so neither outlasts the rotation.
        Destroy(this, time);
        Destroy(tempItween, time);
    }

    /// <summary>
    /// Returns 1, 2 or 3 for whichever target is closest to from. On a tie the earlier one wins,
    /// because the checks run in the order 1, 2, 3.
    /// </summary>
    public int WhichIsNearest(float target, float target2, float target3, float from)
    {
        float x = Mathf.Abs(target - from);
        float y = Mathf.Abs(target2 - from);
        float z = Mathf.Abs(target3 - from);
        float min = float.MaxValue;
        if (x < min)
        {
            min = x;
        }
        if (y < min)
        {
            min = y;
        }
        if (z < min)
        {
            min = z;
        }
        if (min == x)
        {
            return 1;
        }
        else if (min == y)
        {
            return 2;
        }
        else if (min == z)
        {
            return 3;
        }
        else
        {
            Debug.LogError("Error");
            return 0;
        }
    }

}
