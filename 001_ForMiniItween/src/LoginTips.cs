using UnityEngine;

/// <summary>
/// The line of text under the login waiting screen (LoginTipsPrefab).
/// </summary>
public class LoginTips : MonoBehaviour
{
    public string text = string.Empty;

    public void setText(string content)
    {
        text = content != null ? content : string.Empty;
    }
}
