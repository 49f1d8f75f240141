/// <summary>
/// The Kakao invitation gift: co[0] the player's gem total after it (the pet controller turns it
/// into the gain), and the pets it gave.
/// </summary>
public class InviteKakaoGiftData
{
    public int[] co;
    public Gambling[] p;
}
