/// <summary>
/// DELETE_USER: unbinds the player's Kakao account.
/// </summary>
public class DeleteKakaoUserParam
{
    public int ur_id;
    public string kakaoId;

    public DeleteKakaoUserParam()
    {
    }

    public DeleteKakaoUserParam(int ur_id, string kakaoId)
    {
        this.ur_id = ur_id;
        this.kakaoId = kakaoId;
    }
}
