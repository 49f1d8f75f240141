/*
 * A friend-screen menu cell. freshMenuViewCell stores the index and title and then resets the
 * badge through freshMenuNum. CreateFdMenuViewCell clones the object TALVENO.YEObject returns and
 * gives back its cell component, or null when no object comes back.
 */
using UnityEngine;

/// <summary>
/// One entry of the friend screen's menu: its title and a badge with a count (hidden at 0).
/// </summary>
public class TALVENOFriendMenuViewCell : MonoBehaviour
{
    public MDSQYText lab_title;
    public MDSQYText lab_num;
    public GameObject numRoot;

    public int menuIndex;

    public void freshMenuViewCell(int index, string title)
    {
        menuIndex = index;
        if (lab_title != null)
        {
            lab_title.text = title;
        }
        freshMenuNum(0);
    }

    public void freshMenuNum(int num)
    {
        if (numRoot != null)
        {
            NGUITools.SetActive(numRoot, num > 0);
        }
        if (lab_num != null)
        {
            // The label text is written even while the badge is hidden, so a count of 0 still sets
            // it to "0", and a negative count also hides the badge.
            lab_num.text = num.ToString();
        }
    }

    public static TALVENOFriendMenuViewCell CreateFdMenuViewCell()
    {
        Object instance = TALVENO.YEObject("TALVENOFriendMenuViewCell");
        if (instance)
        {
            GameObject obj = Instantiate(instance) as GameObject;
            return obj.GetComponent<TALVENOFriendMenuViewCell>();
        }
        return null;
    }
}
