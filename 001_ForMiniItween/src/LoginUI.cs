using UnityEngine;

/// <summary>
/// The login screen of the Login_UI prefab: the chosen server's name, the login and server-list
/// buttons.
/// </summary>
public class LoginUI : MonoBehaviour
{
    public string serverName;
    public bool serverAndLoginShown = true;

    public void setServerName(string name)
    {
        serverName = name;
    }

    public void hideServerAndLoginUI()
    {
        serverAndLoginShown = false;
    }
}
