namespace SFS.Proto
{
    /// <summary>
    /// The opponents of a socket PVP match (opcode 8193): both teams.
    /// </summary>
    public class PvpInfo
    {
        public PvpTeam team1;
        public PvpTeam team2;
    }
}
