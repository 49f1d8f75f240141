/// <summary>
/// One login's record, made on first use; Menu drops it (Dispose) when the login is through and
/// it leaves for the main menu, so the next login starts with a new one.
/// </summary>
public class HttpData_Completeness
{
    private static HttpData_Completeness _instance;

    private HttpData_Completeness()
    {
    }

    public static HttpData_Completeness getInstance()
    {
        if (_instance == null)
        {
            _instance = new HttpData_Completeness();
        }
        return _instance;
    }

    /// <summary>
    /// The login is through: the next getInstance makes a new record.
    /// </summary>
    public void Dispose()
    {
        _instance = null;
    }
}
