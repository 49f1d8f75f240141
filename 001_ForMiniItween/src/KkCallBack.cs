/// <summary>
/// Alert tags of the Kakao friend list: the invite result, and a failed link that can be retried.
/// </summary>
public enum KkCallBack
{
    KK_INVITE_FRIEND = 1,
    KK_LINK_FAILUE = 2,
}
