/*
 * Forwards buy and refresh button messages to the shared Merchant, and drops buy taps whose value
 * is -1, which marks sold items.
 */
using UnityEngine;

public class OnBtnIndex : MonoBehaviour
{
    public OnBtnIndex()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnBtnClickIndex(int index)
    {
        if (index > -1)
        {
            Merchant.getInstance().OnBtnClickIndex(index);
        }
    }

    private void onBtnRefresh()
    {
        Merchant.getInstance().onBtnRefresh();
    }
}
