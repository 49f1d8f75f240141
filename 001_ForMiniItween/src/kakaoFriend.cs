/// <summary>
/// A Kakao friend of the player who does not play the game yet.
/// </summary>
public class kakaoFriend
{
    public string nickname;
}
