// The hp bar over a fighter: PBMStateView sets its fill to current hp over max hp.
using UnityEngine;

public class HealthBar : MonoBehaviour
{
    /// <summary>The fill, from 0 (empty) to 1 (full).</summary>
    public float f_Value = 1f;

    public void SetValue(float value)
    {
        f_Value = Mathf.Clamp01(value);
    }
}
