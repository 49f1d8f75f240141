using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The server list from GET_PARTITION_SERVER, the server chosen for this session and the servers
/// the player has logged into before (kept in a file, most recent first); the text and link of an
/// update come with the list's reply (SERVER_NEED_UPDATE).
/// </summary>
public class PartitionServerController
{
    private const string LAST_SERVER_FILE = "lastServers";

    private static PartitionServerController _instance;

    public List<PartitionServer> serverList = new List<PartitionServer>();
    public List<PartitionServer> lastServerList = new List<PartitionServer>();
    public PartitionServer curServer;
    public string updateVersionStr;
    public string updateVersionURL;

    private PartitionServerController()
    {
        loadLastServers();
    }

    public static PartitionServerController getInstance()
    {
        if (_instance == null)
        {
            _instance = new PartitionServerController();
        }
        return _instance;
    }

    public void fullfillByNetwork(GetPartitionServerResponse response)
    {
        if (response != null)
        {
            updateVersionStr = response.updateVersionStr;
            updateVersionURL = response.updateVersionURL;
        }
        if (response == null || response.status == Response.ERROR || response.data == null)
        {
            return;
        }
        lock (serverList)
        {
            serverList.Clear();
            foreach (PartitionServer ps in response.data)
            {
                if (ps == null)
                {
                    continue;
                }
                serverList.Add(ps);
                //a server logged into before may have moved
                foreach (PartitionServer last in lastServerList)
                {
                    if (last.name == ps.name)
                    {
                        last.url = ps.url;
                        last.cdn = ps.cdn;
                        last.up = ps.up;
                        last.stat = ps.stat;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The chosen server leads the list of servers logged into before.
    /// </summary>
    public void setCurrentServer(PartitionServer server)
    {
        curServer = server;
        if (server == null)
        {
            return;
        }
        lastServerList.RemoveAll(s => s.name == server.name);
        lastServerList.Insert(0, server);
        saveLastServers();
    }

    private void loadLastServers()
    {
        string path = DeviceInfo.getDocumentPath(LAST_SERVER_FILE);
        if (!File.Exists(path))
        {
            return;
        }
        try
        {
            PartitionServer[] saved = JsonFx.Json.JsonReader.Deserialize<PartitionServer[]>(File.ReadAllText(path));
            if (saved != null)
            {
                lastServerList.AddRange(saved);
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("last server list unreadable: " + e.Message);
        }
    }

    private void saveLastServers()
    {
        File.WriteAllText(DeviceInfo.getDocumentPath(LAST_SERVER_FILE), JsonFx.Json.JsonWriter.Serialize(lastServerList.ToArray()));
    }
}
