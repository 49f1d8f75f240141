using System;
using System.Text;
using JsonFx.Json;

/// <summary>
/// Builds socket frames: a 4-byte big-endian length of what follows, the 4-byte opcode, the 4-byte
/// error code (0 in requests) and the body as UTF-8 JSON. SockResponse reads the same layout.
/// </summary>
public class SockReqFactory
{
    public const int HEAD_LENGTH = 12;

    private static SockReqFactory _factory;

    public static SockReqFactory getInstance()
    {
        if (_factory == null)
        {
            _factory = new SockReqFactory();
        }
        return _factory;
    }

    public byte[] instanceSockReq(int opcode, object body)
    {
        byte[] json = Encoding.UTF8.GetBytes(JsonWriter.Serialize(body));
        byte[] frame = new byte[HEAD_LENGTH + json.Length];
        writeInt(frame, 0, HEAD_LENGTH - 4 + json.Length);
        writeInt(frame, 4, opcode);
        writeInt(frame, 8, 0);
        Array.Copy(json, 0, frame, HEAD_LENGTH, json.Length);
        return frame;
    }

    public SFS.Proto.UserLogin UserLoginGenerate()
    {
        SFS.Proto.UserLogin login = new SFS.Proto.UserLogin();
        login.uid = onApplicationLaunched.playerController.ur_id;
        login.name = onApplicationLaunched.playerController.ur_name;
        return login;
    }

    public SFS.Proto.AutoMatch AutoMatchGenerate(int mode, int count)
    {
        SFS.Proto.AutoMatch match = new SFS.Proto.AutoMatch();
        match.mode = mode;
        match.count = count;
        return match;
    }

    public SFS.Proto.JoinRoom RoomIDGenerate(long roomID)
    {
        SFS.Proto.JoinRoom room = new SFS.Proto.JoinRoom();
        room.roomID = roomID;
        return room;
    }

    /// <summary>
    /// The player's team for a match: the player, the helper's pet (aim), the leader and the
    /// members that are there (empty slots are left out).
    /// </summary>
    public SFS.Proto.PvpTeam TeamGenerate(int uid, string name, int level, SFS.Proto.PetInfo aim, SFS.Proto.PetInfo leader, SFS.Proto.PetInfo[] members)
    {
        SFS.Proto.PvpTeam team = new SFS.Proto.PvpTeam();
        team.id = uid;
        team.name = name;
        team.level = level;
        team.aid = aim;
        team.leader = leader;
        if (members != null)
        {
            foreach (SFS.Proto.PetInfo member in members)
            {
                if (member != null)
                {
                    team.pets.Add(member);
                }
            }
        }
        return team;
    }

    public static void writeInt(byte[] buffer, int offset, int value)
    {
        buffer[offset] = (byte)(value >> 24);
        buffer[offset + 1] = (byte)(value >> 16);
        buffer[offset + 2] = (byte)(value >> 8);
        buffer[offset + 3] = (byte)value;
    }

    public static int readInt(byte[] buffer, int offset)
    {
        return (buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3];
    }
}
