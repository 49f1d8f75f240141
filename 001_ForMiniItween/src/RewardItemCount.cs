using UnityEngine;

/// <summary>
/// 奖励物品数量显示
/// </summary>
public class RewardItemCount : MonoBehaviour
{
    public MDSQYText count;

	void Start () {
	
	}

    /// <summary>
    /// 设置数量, 小于等于0时不显示
    /// </summary>
    /// <param name="num"></param>
    public void SetCount(int num)
    {
        if (count != null)
        {
            // Zero and negative counts show an empty label rather than "0".
            count.text = num > 0 ? num.ToString() : string.Empty;
        }
    }
}
