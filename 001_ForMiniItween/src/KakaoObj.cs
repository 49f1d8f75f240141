/// <summary>
/// What the Kakao sign-in bridge reports back: the kind of report (type: 1 friend list, 2 invite,
/// 3 logout, 4 unregister), whether it went well, and the error text when not.
/// </summary>
public class KakaoObj
{
    public int type;
    public bool isOk;
    public string errInfo;
}
