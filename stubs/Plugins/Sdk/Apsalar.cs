// Stand-in for the Apsalar analytics Unity plug-in; nothing is sent, each event writes a Debug line.
using UnityEngine;

public class Apsalar
{
    public static void SendEvent(string eventName)
    {
        Debug.Log("Apsalar event " + eventName);
    }
}
