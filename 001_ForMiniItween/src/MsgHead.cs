namespace SFS.Proto
{
    /// <summary>
    /// The head of a socket frame: its opcode and, in replies, an error code (0 when none).
    /// </summary>
    public class MsgHead
    {
        public int opcode;
        public int errcode;
    }
}
