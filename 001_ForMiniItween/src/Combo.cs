// Combo number shown over a cleared group of gems.
using UnityEngine;

public class Combo : MonoBehaviour
{
    public int type;
    public int i_Count;
    public UILabel text;

    void Update()
    {
        if (text != null)
        {
            text.text = i_Count.ToString();
        }
    }
}
