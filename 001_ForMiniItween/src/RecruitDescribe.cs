/*
 * Fills the recruit rules panel's title and body from the string table each time it is shown, then
 * shows or hides the panel's game object.
 */
using UnityEngine;

/// <summary>
/// The rules of the recruit event, over the recruit screen.
/// </summary>
public class RecruitDescribe : MonoBehaviour
{
    public MDSQYText title;
    public MDSQYText info;

    public void SetVisible(bool visible)
    {
        // Hiding skips the refill and leaves the old texts in place.
        if (visible)
        {
            if (title != null)
            {
                title.text = StringsController.GetString((int)ERecruitStringID.DescribeTitle);
            }
            if (info != null)
            {
                info.text = StringsController.GetString((int)ERecruitStringID.TextPromptInfo0);
            }
        }
        NGUITools.SetActive(gameObject, visible);
    }
}
