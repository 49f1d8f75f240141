/// <summary>
/// Ids in the strings table of texts the merge screen shows: the OK button of its alerts (1050, as
/// every alert), the unknown network error (57, the text ShowNetworkError puts before an error)
/// and the guide's message after the first merge (10008, between the guide's messages 10007 and
/// 10009).
/// </summary>
public class TALVENOStrings
{
    public enum SQYSTRING
    {
        NETWORK_UNKNOW = 57,
        EQUIPMENT = 1050,
        NEWBIE_MESSAGE9 = 10008,
    }
}
