// Stand-in for the game's Android native plug-in bridge (Java side not available here): no pay view, no installer; the MAC address is read from this machine.
using System.Net.NetworkInformation;
using UnityEngine;

public class Android_Native_Interface
{
    /// <summary>
    /// The native side ends the process; here it returns, and the callers' Application.Quit that
    /// follows ends the run.
    /// </summary>
    public static void Exit(int code)
    {
        Debug.Log("Android_Native_Interface.Exit(" + code + ")");
    }

    public static void downloadNewApp(string url, string fileName)
    {
        Debug.Log("Android_Native_Interface.downloadNewApp: no installer here, " + url + " not downloaded");
    }

    /// <summary>
    /// The first running, non-loopback network interface's hardware address as aa:bb:cc:dd:ee:ff,
    /// or "" when the machine has none.
    /// </summary>
    public static string getMacAddress()
    {
        foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
        {
            if (nic.OperationalStatus != OperationalStatus.Up || nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
            {
                continue;
            }
            byte[] bytes = nic.GetPhysicalAddress().GetAddressBytes();
            if (bytes.Length == 6)
            {
                string[] parts = new string[bytes.Length];
                for (int i = 0; i < bytes.Length; i++)
                {
                    parts[i] = bytes[i].ToString("x2");
                }
                return string.Join(":", parts);
            }
        }
        return "";
    }

    /// <summary>
    /// The native pay view reports a payment back through the shop view's callbacks; here no pay
    /// view opens, so no payment is ever reported (unpaid).
    /// </summary>
    public static void showPayView(int serverId, string playerId, string playerName, string playerLevel, string serverName,
        string price, string stone, string amount, string notifyUrl = null)
    {
        Debug.Log("Android_Native_Interface.showPayView: no pay view here, nothing bought (" + stone + " stones for " + price + ")");
    }
}
