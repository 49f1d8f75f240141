/// <summary>
/// USE_POWER: a power bottle used. data is [the bottle's number (6001-6003), the energy it gave];
/// handleResponse hands them on as powerId and powerInc.
/// </summary>
public class UsePowerResponse : Response
{
    public int[] data;
    public int powerId;
    public int powerInc;

    public UsePowerResponse()
    {
    }

    public override void handleResponse()
    {
        if (data != null && data.Length >= 2)
        {
            powerId = data[0];
            powerInc = data[1];
        }
    }
}
