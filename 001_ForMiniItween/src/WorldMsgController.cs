/*
 * Keeps one shared list of world messages. tryToUpdateWorldMsg sends a GET_WORLD_MESSAGE request
 * for the current player id, and handleNetwork, given a reply, replaces the list's contents with
 * that reply's data.
 */
using System.Collections.Generic;

/// <summary>
/// The world (broadcast) messages, fetched after login and every five minutes.
/// </summary>
public class WorldMsgController
{
    private static WorldMsgController _instance;

    public List<WorldMessage> worldMessages = new List<WorldMessage>();

    private WorldMsgController()
    {
    }

    public static WorldMsgController getInstance()
    {
        if (_instance == null)
        {
            _instance = new WorldMsgController();
        }
        return _instance;
    }

    public void tryToUpdateWorldMsg()
    {
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.GET_WORLD_MESSAGE,
            new CommonParam(onApplicationLaunched.playerController.ur_id)));
    }

    public void handleNetwork(GetWorldMessageResponse response)
    {
        if (response.data == null)
        {
            return;
        }
        // Clearing and refilling happen under a lock on the list itself, so readers that lock it
        // too never see it half-replaced. A reply with null data keeps the old messages.
        lock (worldMessages)
        {
            worldMessages.Clear();
            worldMessages.AddRange(response.data);
        }
    }
}
