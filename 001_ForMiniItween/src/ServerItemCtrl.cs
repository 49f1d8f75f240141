/*
 * Fills one row of a server-picker scroll view, either as a section heading or as two servers side
 * by side, and reports which server the player picks. The list overload of createItemUI takes a
 * row number and reads the two servers at twice that position. It hides a side whose stat is 8,
 * colors the name that matches the selected server, and shows the hot marker for stat 10 or the
 * new marker for stat 9. The int overload blanks both sides and shows a heading tip instead.
 * OnButtonClick raises onClick with the server remembered for the pressed side, skipping a side
 * whose stat is 8.
 */
using UnityEngine;
using System.Collections.Generic;

public class ServerItemCtrl : TALVENOScrollViewCell {
    private Color defaultColor = Color.white;
    /// <summary>
    /// Text color for the server whose name equals the selected server's name; every other name
    /// gets defaultColor.
    /// </summary>
    private Color selectedColor = new Color(1f, 1f, 0.3922f);
    public delegate void mSelected(PartitionServer server);
    public event mSelected onClick;		//Raised with the chosen server when it is clicked.

    /// <summary>
    /// Heading kinds for createItemUI(int); SERVRE_LIST is also the reuse identifier that the list
    /// gives every cell.
    /// </summary>
    public const int LOGGED_SERVER = 0;
    public const int SERVRE_LIST = 1;

    [SerializeField]
    private MDSQYText txtLeftServer;
    [SerializeField]
    private MDSQYText txtRightServer;
    [SerializeField]
    private MDSQYText txtServerTips;
    [SerializeField]
    private GameObject go_LeftNew;
    [SerializeField]
    private GameObject go_LeftHot;
    [SerializeField]
    private GameObject go_RightNew;
    [SerializeField]
    private GameObject go_RightHot;
    [SerializeField]
    private GameObject go_Left;
    [SerializeField]
    private GameObject go_Right;
    private const int LEFT = 0;
    private const int RIGHT = 1;

    /// <summary>
    /// The servers last put on this row, read by OnButtonClick when a side is pressed.
    /// </summary>
    private PartitionServer leftServer;
    private PartitionServer rightServer;

    public void createItemUI(List<PartitionServer> serList, PartitionServer selectedServer, int index) {
        // Each row holds two servers, so row 3 reads entries 6 and 7, or only entry 6 when the
        // list has 7 entries.
        index = 2*index;

        // A row past the end of the list leaves every label and marker as it was.
        if(serList != null && serList.Count > index) {
            txtServerTips.text = string.Empty;
            leftServer = serList[index++];
            // On an odd-length list the last row has no right server. rightServer is cleared
            // here, so a reused cell does not keep its previous right server.
            if(index < serList.Count) {
                rightServer = serList[index];
            } else {
                rightServer = null;
            }

            if(leftServer != null) {
                // A side whose stat is 8 is hidden entirely, and OnButtonClick ignores it too.
                if(leftServer.stat == 8) {
                    go_Left.SetActiveRecursively(false);
                } else {
                    go_Left.SetActiveRecursively(true);
                }

                // Matching is by name, and selectedServer must not be null here.
                if(selectedServer.name.Equals(leftServer.name)) {
                    txtLeftServer.textColor = selectedColor;
                } else {
                    txtLeftServer.textColor = defaultColor;
                }

                txtLeftServer.text = ShowModifyServerName.showModifiedServerName(leftServer.name);

                // Stat 10 shows only the hot marker, stat 9 only the new marker, and any other
                // value hides both.
                if(leftServer.stat == 10) {
                    go_LeftNew.SetActiveRecursively(false);
                    go_LeftHot.SetActiveRecursively(true);
                } else if(leftServer.stat == 9) {
                    go_LeftHot.SetActiveRecursively(false);
                    go_LeftNew.SetActiveRecursively(true);
                } else {
                    go_LeftNew.SetActiveRecursively(false);
                    go_LeftHot.SetActiveRecursively(false);
                }
            }

            if(rightServer != null) {
                if(rightServer.stat == 8) {
                    go_Right.SetActiveRecursively(false);
                } else {
                    go_Right.SetActiveRecursively(true);
                }

                if(selectedServer.name.Equals(rightServer.name)) {
                    txtRightServer.textColor = selectedColor;
                } else {
                    txtRightServer.textColor = defaultColor;
                }

                txtRightServer.text = ShowModifyServerName.showModifiedServerName(rightServer.name);

                if(rightServer.stat == 10) {
                    go_RightNew.SetActiveRecursively(false);
                    go_RightHot.SetActiveRecursively(true);
                } else if(rightServer.stat == 9) {
                    go_RightHot.SetActiveRecursively(false);
                    go_RightNew.SetActiveRecursively(true);
                } else {
                    go_RightHot.SetActiveRecursively(false);
                    go_RightNew.SetActiveRecursively(false);
                }
            } else {
                // Without a right server the right half is hidden, so a reused cell shows no stale
                // server there.
                go_Right.SetActiveRecursively(false);
            }
        }
    }

    public void createItemUI(int index) {
        txtRightServer.text = string.Empty;
        txtLeftServer.text = string.Empty;
        go_Left.SetActiveRecursively(false);
        go_Right.SetActiveRecursively(false);

        // Any other index leaves the tip text as it was.
        switch(index) {
            case LOGGED_SERVER:
                txtServerTips.text = StringsController.GetString(61);
                break;
            case SERVRE_LIST:
                txtServerTips.text = StringsController.GetString(62);
                break;
            default:
                break;
        }
    }

    public void FleshUI(List<PartitionServer> serList, PartitionServer selectedServer, int index) {
        createItemUI(serList, selectedServer, index);
    }

    public void FleshUI(int index) {
        createItemUI(index);
    }

    private void OnButtonClick(int index) {
        switch(index) {
            case LEFT:
                if(leftServer.stat != 8)
                    onClick(leftServer);
                break;
            case RIGHT:
                if(rightServer.stat != 8)
                    onClick(rightServer);
                break;
            default:
                break;
        }
    }
}
