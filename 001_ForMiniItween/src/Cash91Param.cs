/// <summary>
/// CASH_TO_91: a 91-store order to credit, with the store's user name.
/// </summary>
public class Cash91Param
{
    public int ur_id;
    public string order;
    public string userName;

    public Cash91Param()
    {
    }

    public Cash91Param(int ur_id, string order, string userName)
    {
        this.ur_id = ur_id;
        this.order = order;
        this.userName = userName;
    }
}
