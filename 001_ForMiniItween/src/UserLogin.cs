namespace SFS.Proto
{
    /// <summary>
    /// Body of the socket login frame (opcode 7): who is logging in.
    /// </summary>
    public class UserLogin
    {
        public int uid;
        public string name;
    }
}
