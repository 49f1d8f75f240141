/// <summary>
/// The gem sale of LOGIN's sale: d the seconds it lasts, n the sale's shop number.
/// </summary>
public class SaleInfo
{
    public long d;
    public int n;
}
