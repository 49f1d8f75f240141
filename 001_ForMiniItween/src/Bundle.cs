/// <summary>
/// A limited-time bundle on sale (LIMITED_TIME_EVENT): its text, banner, prices and the sale's
/// start and end (date text).
/// </summary>
public class Bundle
{
    public string message;
    public string item_banner;
    public string new_price;
    public string old_price;
    public string sTime;
    public string eTime;
}
