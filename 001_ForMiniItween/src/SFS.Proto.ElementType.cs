namespace SFS.Proto
{
    /// <summary>
    /// The element of a hit in a socket PVP frame, numbered as the pets' attribute (1 fire … 5 dark).
    /// </summary>
    public enum ElementType
    {
        FIRE = 1,
        WATER = 2,
        WOOD = 3,
        LIGHT = 4,
        DARK = 5,
    }
}
