using System.Collections.Generic;

namespace SFS.Proto
{
    /// <summary>
    /// A player's team in a socket PVP frame: the player (id, name, level), the helper's pet (aid),
    /// the leader and the other members.
    /// </summary>
    public class PvpTeam
    {
        public int id;
        public string name;
        public int level;
        public PetInfo aid;
        public PetInfo leader;
        public List<PetInfo> pets = new List<PetInfo>();
    }
}
