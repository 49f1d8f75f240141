/// <summary>
/// What a limited-time bundle purchase gave: gems and coins as numbers in text (absent when none),
/// and the pets as parallel lists of ids (monsters_id) and pet numbers (petNum), also as text.
/// </summary>
public class LimitedTimePurchase
{
    public string gem;
    public string coin;
    public string[] monsters_id;
    public string[] petNum;
}
