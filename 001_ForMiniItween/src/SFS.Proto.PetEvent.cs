using System.Collections.Generic;

namespace SFS.Proto
{
    /// <summary>
    /// One event of a socket PVP round: the pet it concerns, what happened and its values (the new
    /// HP for HP_CHANGE; for ATTACK the pets hit, from index 1 on).
    /// </summary>
    public class PetEvent
    {
        public PetEventType @event;
        public int petIndex;
        public List<int> @params = new List<int>();
    }
}
