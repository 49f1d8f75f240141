/*
 * Simulates a simple hop. The constructor draws a random horizontal and upward speed and sets two
 * heights relative to the start. Each MoveDistance call returns that frame's displacement and then
 * applies gravity to the vertical speed.
 */
using UnityEngine;


public class JumpObject
{
    public const float F_Gravity = 5.0f;
    public const float F_MinX = -0.3f;
    public const float F_MaxX = 0.3f;
    public const float F_MinY = 2.0f;
    public const float F_MaxY = 2.8f;
    public const float F_HorizonTransparentOffset = 0.2f;
    public const float F_HorizonOffset = -0.2f;
    public float f_SpeedX;
    public float f_SpeedY;
    //掉落底线
    public float f_Horizon;
    //透明化底线
    public float f_HorizonTransparent;
    public bool b_NeedTransparent = true;
    /// <param name="startHorizon">初始高度</param>
    public JumpObject(float startHorizon)
    {
        f_SpeedX = Random.Range(F_MinX, F_MaxX);
        f_SpeedY = Random.Range(F_MinY, F_MaxY);
        // With startHorizon 1, the fall limit is 0.8 and the fade line is 1.2, so a falling object
        // starts fading before it reaches the limit.
        f_Horizon = startHorizon + F_HorizonOffset;
        f_HorizonTransparent = startHorizon + F_HorizonTransparentOffset;
    }

    /// <summary>
    /// 按照速度向量返回本帧需要移动的距离
    /// </summary>
    /// <returns></returns>
    public Vector3 MoveDistance()
    {
        Vector3 result = new Vector3(f_SpeedX, f_SpeedY, 0) * Time.deltaTime;
        //计算速度方向
        f_SpeedY -= F_Gravity * Time.deltaTime;
        return result;
    }
}
