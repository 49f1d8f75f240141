/*
 * Destroys its own GameObject f_Time seconds after Start, two by default.
 */
using UnityEngine;

public class AutoDestory : MonoBehaviour
{

    public float f_Time = 2.0f;    //方块消失动作持续指定时间之后自动销毁

    void Start()
    {
        Invoke("MyDestory", f_Time);
    }

    void MyDestory()
    {
        Destroy(this.gameObject);
    }
}
