/// <summary>
/// Switches of the menu: BShowTJP shows the adventure (TJP) entry on the dungeon screens.
/// </summary>
public static class TALVENOConst
{
    public const bool BShowTJP = true;
}
