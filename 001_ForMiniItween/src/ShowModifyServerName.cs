/*
 * Swaps two particular server names from the string table for other display names, and tests
 * whether a UI label starts with a server name.
 */
using System;

public class ShowModifyServerName {
    public static string showModifiedServerName(string srcname) {
        // Null and any other name are returned unchanged.
        string tmp = srcname;
        if(srcname != null) {
            if(srcname.Equals(StringsController.GetString(140))) {
                tmp = StringsController.GetString(142);
            } else if(srcname.Equals(StringsController.GetString(141))) {
                tmp = StringsController.GetString(143);
            }
        }

        return tmp;
    }

    public static bool EqualWithOldServerName(string partitionServerName, string uiName) {
        bool ret = false;
        if(partitionServerName != null && uiName != null) {
            ret = uiName.StartsWith(partitionServerName);
        }

        return ret;
    }

}
