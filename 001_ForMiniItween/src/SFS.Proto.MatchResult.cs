namespace SFS.Proto
{
    /// <summary>
    /// The auto-match broadcast (opcode 114): the room the match was given.
    /// </summary>
    public class MatchResult
    {
        public long roomID;
    }
}
