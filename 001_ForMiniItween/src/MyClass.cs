/*
 * Serializable settings record that holds data only: an enable flag paired with a vector for each
 * of move, rotate, scale and shake, plus an easing type and two timing values.
 */
using UnityEngine;

[System.Serializable]
public class MyClass
{
    public MyClass()
    {

    }
    public bool b_EnableMove;//角뤠扶땡

    public Vector3 Move;

    public bool PosSelf;

    public bool b_EnableRotate;//角뤠뙈윗

    public Vector3 Rotate;

    public bool RotSelf;

    public bool b_EnableScale;//角뤠컸렷

    public Vector3 Scale;

    public bool b_EnableShake;//角뤠檀땡

    public Vector3 Shake;


    public MiniItween.EasingType AnimType;//땡近類谿

    public float startTime;

    public float leftTime;

}
