/// <summary>
/// The continuous-login reward (rs) taken today.
/// </summary>
public class AddUpData
{
    public AddUpReward rs;
}
