using UnityEngine;

/// <summary>
/// A plain row at the foot of a floor list (the raiders row and the adventure row): a text and
/// nothing else. Made from the "AdventureItem" prefab.
/// </summary>
public class AdventureItem : MonoBehaviour
{
    string _text = string.Empty;

    public string text
    {
        get { return _text; }
    }

    public void SetText(string text)
    {
        _text = text == null ? string.Empty : text;
    }

    public static AdventureItem Create()
    {
        return TALVENO.YEComponent<AdventureItem>("AdventureItem");
    }
}
