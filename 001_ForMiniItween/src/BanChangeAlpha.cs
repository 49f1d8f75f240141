/*
 * Fades the object's alpha from 0 to 1 over time seconds when it starts.
 */
using UnityEngine;

public class BanChangeAlpha : MonoBehaviour
{
    public float time = 0.2f;

    private void Start()
    {
        MiniItween.ColorFromTo(base.gameObject, new V4(1f, 1f, 1f, 0f), new V4(1f, 1f, 1f, 1f), this.time, MiniItween.EasingType.Normal);
    }
}
