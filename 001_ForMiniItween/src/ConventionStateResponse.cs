/// <summary>
/// CONVENTION_STATE: the convention event's state; only the status is read here.
/// </summary>
public class ConventionStateResponse : Response
{
    public ConventionState data;

    public ConventionStateResponse()
    {
    }
}
