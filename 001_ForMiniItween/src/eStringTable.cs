/// <summary>
/// Strings-table ids named by their screen.
/// </summary>
public enum eStringTable
{
    eStr_Othere_40 = 40,
}
