// Flags of the pet lists shown by the UI.
public static class UIBitMask
{
    public const int INCLUDING_EVO_MATERIAL_WITH_TEAM = 1;
}
