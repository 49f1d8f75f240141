/*
 * Shows an integer count as text on the assigned UILabel.
 */
using UnityEngine;

public class BanGoodOrBad : MonoBehaviour
{
    public UILabel uiLable;

    public void SetCount(int count)
    {
        uiLable.text = "" + count;
    }
}
