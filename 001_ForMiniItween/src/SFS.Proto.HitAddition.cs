namespace SFS.Proto
{
    /// <summary>
    /// One pet's bonus in a socket PVP round (opcode 8197): the attack added by the combos of its
    /// element, and maxPerHit 1 when that element attacks all enemies, 0 when one.
    /// </summary>
    public class HitAddition
    {
        public int atkAddition;
        public ElementType element;
        public int maxPerHit;
    }
}
