using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// The device: its identity sent with the login (MAC, a checksum of the running game) and the
/// writable folder where the game keeps its files.
/// </summary>
public static class DeviceInfo
{
    private static string _mac;
    private static string documentDir;

    /// <summary>
    /// Hardware address of the first network card that has one; the device's identity for the
    /// server (CHECK_MACADDRESS, LOGIN).
    /// </summary>
    public static string MAC
    {
        get
        {
            if (_mac == null)
            {
                string found = string.Empty;
                foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (ni.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    {
                        continue;
                    }
                    byte[] bytes = ni.GetPhysicalAddress().GetAddressBytes();
                    if (bytes.Length > 0)
                    {
                        found = BitConverter.ToString(bytes).Replace('-', ':');
                        break;
                    }
                }
                _mac = found;
            }
            return _mac;
        }
    }

    /// <summary>
    /// Checksum of the game's code together with the player id, so that the server can tell a
    /// changed client.
    /// </summary>
    public static string Exec_CheckSum(int ur_id)
    {
        string location = typeof(DeviceInfo).Assembly.Location;
        byte[] code = string.IsNullOrEmpty(location) ? new byte[0] : File.ReadAllBytes(location);
        byte[] id = Encoding.UTF8.GetBytes(ur_id.ToString());
        byte[] all = new byte[code.Length + id.Length];
        Buffer.BlockCopy(code, 0, all, 0, code.Length);
        Buffer.BlockCopy(id, 0, all, code.Length, id.Length);
        using (MD5 md5 = MD5.Create())
        {
            return BitConverter.ToString(md5.ComputeHash(all)).Replace("-", string.Empty).ToLower();
        }
    }

    /// <summary>
    /// Fixes the writable folder for this run (read on the main thread, used from any thread).
    /// </summary>
    public static void setRuntimeWorkingSpace()
    {
        documentDir = Application.persistentDataPath;
        Directory.CreateDirectory(documentDir);
    }

    public static string getDocumentDir()
    {
        if (documentDir == null)
        {
            setRuntimeWorkingSpace();
        }
        return documentDir;
    }

    public static string getDocumentPath(string fileName)
    {
        return Path.Combine(getDocumentDir(), fileName);
    }
}
