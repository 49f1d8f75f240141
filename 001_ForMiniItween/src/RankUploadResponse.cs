/// <summary>
/// RANK_UPLOAD: the player's teams were entered in the rank lists; only the status is read.
/// </summary>
public class RankUploadResponse : Response
{
    public RankUploadResponse()
    {
    }
}
