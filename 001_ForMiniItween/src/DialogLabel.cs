/// <summary>
/// Ids in the strings table of the texts of the mail and invite dialogs. Connecting (2036), OK
/// (1050) and Cancel (1059) are the ids every other dialog uses for those texts.
/// </summary>
public class DialogLabel
{
    public enum MailLabel
    {
        NETWORKING = 2036,
        OK = 1050,
        CANCEL = 1059,
        REPLY = 1400,
        FROM = 1401,
        REPLY_TO = 1402,
        NOTCONTENT = 1403,
        EDIT_MSG_PLACE = 1404,
        SEND_OK = 1405,
        SEND_FAIL1 = 1406,
    }

    public enum InviteFriendEvent
    {
        NETWORKING = 2036,
    }
}
