namespace SFS.Proto
{
    /// <summary>
    /// Kinds of socket PVP round events.
    /// </summary>
    public enum PetEventType
    {
        HP_CHANGE = 1,
        ATTACK = 2,
        DIE = 3,
    }
}
