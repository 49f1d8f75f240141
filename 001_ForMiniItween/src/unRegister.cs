/*
 * Sets the assigned text label, if any, to string-table entry 151 on start.
 */
using UnityEngine;

public class unRegister : MonoBehaviour {
    public MDSQYText txtInfo;

    // Use this for initialization
    void Start() {
        if(txtInfo != null) {
            txtInfo.text = StringsController.GetString(151);
        }
    }
}
