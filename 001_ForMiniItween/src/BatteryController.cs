/// <summary>
/// Uses the power bottles (stamina potions): useBattery sends USE_POWER for one bottle; the reply
/// goes to PlayerController.RecoveMana_Response (power and bottle count) and to the screen that
/// asked.
/// </summary>
public class BatteryController
{
    private static BatteryController _instance;

    public static BatteryController getInstance()
    {
        if (_instance == null)
        {
            _instance = new BatteryController();
        }
        return _instance;
    }

    /// <param name="bottleNumber">the bottle's number, 6001 to 6003</param>
    public void useBattery(int bottleNumber)
    {
        Request request = RequestFactory.instanceHttpRequest(RequestType.USE_POWER, new RequestWithOneInt(bottleNumber));
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(request);
    }
}
