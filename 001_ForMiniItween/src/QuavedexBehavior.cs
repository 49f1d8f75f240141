using UnityEngine;

/// <summary>
/// Base behaviour of the reward screens' items: which reward list (rewardTag) and which entry of
/// it (index) an item stands for.
/// </summary>
public class QuavedexBehavior : MonoBehaviour
{
    public int rewardTag;
    public int index;
}
