/// <summary>
/// GET_MAIL_COUNT: unread system (snm) and friend (fmsgnm) mail, friends (fnm) and friend
/// requests (apnm).
/// </summary>
public class GetMailCountResponse : Response
{
    public MailCount data;

    public GetMailCountResponse()
    {
    }
}
