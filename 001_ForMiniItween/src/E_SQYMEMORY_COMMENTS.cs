/// <summary>
/// Memory links (TALVENOMemoryManager) of the lottery and store views, released when they close.
/// </summary>
public enum E_SQYMEMORY_COMMENTS
{
    E_LOTTERY = 4001,
    E_STORE = 4002,
}
