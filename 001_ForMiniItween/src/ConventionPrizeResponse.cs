/// <summary>
/// CONVENTION_PRIZE: a convention prize taken; only the status is read here.
/// </summary>
public class ConventionPrizeResponse : Response
{
    public ConventionPrize data;

    public ConventionPrizeResponse()
    {
    }
}
