// Countdown clock of the skill-show pause.
using UnityEngine;

public class CyreVik_TimeWatch : MonoBehaviour
{
    public bool AutoDelete = true;
    public bool Try_Key1;

    public float f_MaxTime;
    public float f_LeftTime;
    public bool b_Running;

    /// <summary>The clock's full time and the time left on it.</summary>
    public void setWatch(float maxTime, float leftTime)
    {
        f_MaxTime = maxTime;
        f_LeftTime = leftTime;
    }

    /// <summary>
    /// Setting the times alone does not start the countdown; Update subtracts frame time only after
    /// this has set b_Running.
    /// </summary>
    public void TimeGo()
    {
        b_Running = true;
    }

    public void Delete()
    {
        b_Running = false;
        Destroy(gameObject);
    }

    void Update()
    {
        if (!b_Running)
        {
            return;
        }
        f_LeftTime -= Time.deltaTime;
        // Clamps to zero so the clock never shows a negative time. With AutoDelete off, the object
        // stays, stopped at zero.
        if (f_LeftTime <= 0f)
        {
            f_LeftTime = 0f;
            b_Running = false;
            if (AutoDelete)
            {
                Destroy(gameObject);
            }
        }
    }
}
