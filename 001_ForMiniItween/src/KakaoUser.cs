/// <summary>
/// A Kakao friend who plays: the player (ur_id, name, level), the Kakao id and picture (kl), whether
/// the two are game friends already (is_fr 1 when they can still be added) and whether a gift went
/// to them today (sf 0 when not).
/// </summary>
public class KakaoUser
{
    public int ur_id;
    public string ur_name;
    public int ur_level;
    public string kakao_id;
    public string kl;
    public int is_fr;
    public int sf;

    public KakaoUser()
    {
    }

    /// <summary>
    /// Whether today's gift was sent to this friend.
    /// </summary>
    public bool getTodaySendGift()
    {
        return sf != 0;
    }
}
