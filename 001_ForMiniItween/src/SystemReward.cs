/*
 * Builds a reward entry from a prefab and sets its title, tag, index and button text.
 */
using UnityEngine;

public class SystemReward : QuavedexBehavior {
    private const int MAX_TITLE_UI = 7;
    private const int MAX_TITLE_LENGTH = 16;

    public MDSQYText lab_Title;
    public MDSQYText Btn_Font;

    public static SystemReward Create(int tag, int index, string title) {
        // Returns null, creating nothing, when no prefab manager instance exists.
        if(TALVENOPrefabsManager.pbManagerInstance != null) {
            GameObject obj = (GameObject)Instantiate(PrefabLoader.getPrefab("Pack/quavedex/SystemReward", LoadType.GAMEOBJECT));
            SystemReward control = obj.GetComponent<SystemReward>();

            string newTitle = null;
            if(title != null) {
                // Titles of up to 7 characters are shown as given, and 8 to 16 characters are
                // shown whole at font size 60. A 20-character title is cut to its first 16 plus
                // "...", also at size 60. A null title uses string 1036.
                if(title.Length > MAX_TITLE_UI) {
                    if(title.Length > MAX_TITLE_LENGTH) {
                        newTitle = title.Substring(0, MAX_TITLE_LENGTH) + "...";
                    } else {
                        newTitle = title;
                    }
                    control.lab_Title.fontSize = 60;
                } else {
                    newTitle = title;
                }

            } else {
                newTitle = StringsController.GetString(1036);
            }
            control.lab_Title.text = newTitle;
            control.rewardTag = tag;
            control.index = index;
            control.Btn_Font.text = StringsController.GetString(2130);

            return control;
        }
        return null;
    }
}
