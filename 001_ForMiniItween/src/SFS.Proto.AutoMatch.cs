namespace SFS.Proto
{
    /// <summary>
    /// Body of the auto-match request (opcode 112): the kind of match and how many opponents.
    /// </summary>
    public class AutoMatch
    {
        public int mode;
        public int count;
    }
}
