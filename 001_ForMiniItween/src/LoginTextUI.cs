using UnityEngine;

/// <summary>
/// The login screen's texts shown again after a split package was loaded (go_TextUI): the
/// server's name and the two button captions.
/// </summary>
public class LoginTextUI : MonoBehaviour
{
    public string serverName;
    public string loginText;
    public string serverListText;

    public void setLoginTextUI(string serverName, string loginText, string serverListText)
    {
        this.serverName = serverName;
        this.loginText = loginText;
        this.serverListText = serverListText;
    }
}
