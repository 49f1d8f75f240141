/// <summary>
/// Memory links (TALVENOMemoryManager) of views whose textures are released together when they close.
/// </summary>
public static class TALVENOMemoryType
{
    public const int SKILL_BOOK_VIEW = 2001;
}
