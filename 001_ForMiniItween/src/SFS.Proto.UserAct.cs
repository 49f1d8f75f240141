using System.Collections.Generic;

namespace SFS.Proto
{
    /// <summary>
    /// The player's action of a socket PVP round (opcode 8197): the round, the enemy aimed at
    /// (its pvpindex) and the bonus of each pet that attacks.
    /// </summary>
    public class UserAct
    {
        public int round;
        public int target;
        public List<HitAddition> results = new List<HitAddition>();
    }
}
