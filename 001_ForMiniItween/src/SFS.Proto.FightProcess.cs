using System.Collections.Generic;

namespace SFS.Proto
{
    /// <summary>
    /// The round result of the socket PVP (opcode 8198): what happened to each pet, in order.
    /// </summary>
    public class FightProcess
    {
        public List<PetEvent> events = new List<PetEvent>();
    }
}
