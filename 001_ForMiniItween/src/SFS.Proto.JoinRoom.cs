namespace SFS.Proto
{
    /// <summary>
    /// Body of the join-room request (opcode 33793): the room the match was given.
    /// </summary>
    public class JoinRoom
    {
        public long roomID;
    }
}
