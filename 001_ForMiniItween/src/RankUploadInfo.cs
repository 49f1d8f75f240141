/// <summary>
/// RANK_UPLOAD: asks the server to enter the player (taken from the one logged in) in the team rank
/// lists with the teams it holds for the player.
/// </summary>
public class RankUploadInfo
{
    public int ur_id;

    public RankUploadInfo()
    {
        if (onApplicationLaunched.playerController != null)
        {
            ur_id = onApplicationLaunched.playerController.ur_id;
        }
    }
}
