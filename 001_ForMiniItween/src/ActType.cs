/// <summary>
/// Act codes the client gives replies it builds itself: NoAct marks a notice that answers no
/// request (EventCenterHelper's "login complete" to the splash screen), so no screen takes it
/// for a request's reply.
/// </summary>
public class ActType
{
    public const int NoAct = -1;
}
