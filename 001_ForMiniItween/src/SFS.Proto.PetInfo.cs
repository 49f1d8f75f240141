using System.Collections.Generic;

namespace SFS.Proto
{
    /// <summary>
    /// A pet in a socket PVP frame: its number (id), level, stats with bonus points counted, its
    /// passive (manualSkill) and leader (teamSkill) skills, the levels of its learned skills, and its
    /// 1-based place in the team (pvpindex).
    /// </summary>
    public class PetInfo
    {
        public int id;
        public int level;
        public int hp;
        public int atk;
        public int recovery;
        public int speed;
        public int manualSkill;
        public int teamSkill;
        public int pvpindex;
        public List<int> skills = new List<int>();
    }
}
