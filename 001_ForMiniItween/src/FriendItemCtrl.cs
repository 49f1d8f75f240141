/*
 * Fills one friend row from a FriendList record: the name, the level with an LV. prefix, the last
 * login formatted through a localized string, and the captain pet's icon and level.
 */
using UnityEngine;

/// <summary>
/// A row of the friend list: the friend's name, level, last login and leader pet.
/// </summary>
public class FriendItemCtrl : TALVENOScrollViewCell
{
    public MDSQYText lab_name;
    public MDSQYText lab_level;
    public MDSQYText lab_login;
    public TALVENOPetView petView;

    public FriendList friend;

    public void createItemUI(FriendList fd)
    {
        FreshUIWith(fd);
    }

    public void FreshUIWith(FriendList fd)
    {
        // The record is stored before the null check, so a null record clears friend but leaves
        // the labels showing whatever row this cell last drew.
        friend = fd;
        if (fd == null)
        {
            return;
        }
        if (lab_name != null)
        {
            lab_name.text = fd.ur_name;
        }
        if (lab_level != null)
        {
            lab_level.text = "LV." + fd.ur_level;
        }
        if (lab_login != null)
        {
            lab_login.text = DateHelper.ReplaceTimeMin(StringsController.GetString(16673), DateHelper.UnixTimeStampToDateTime(fd.ur_logintime, false));
        }
        SimplePetList captain = fd.getFdCaptain();
        // With no captain, the pet view keeps its earlier icon and level.
        if (petView != null && captain != null)
        {
            petView.IconID = captain.num;
            petView.Level = captain.level;
            petView.levelActive = true;
        }
    }
}
