// The lock-on marker over the enemy the player targets.
using UnityEngine;

public class Focus : MonoBehaviour
{
    public static Focus Instance;

    public GameObject go_FocusHead;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Sizes the marker to the model it locks on: as wide as the model, its head over the model's
    /// top.
    /// </summary>
    public void FitSize(PlayAnim_FX target)
    {
        transform.localScale = Vector3.one * target.Scaleplate_Wide;
        if (go_FocusHead != null)
        {
            go_FocusHead.transform.position = target.transform.position + target.ScaleplateOffset + new Vector3(0f, target.Scaleplate_Height, 0f);
        }
    }
}
