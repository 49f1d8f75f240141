/// <summary>
/// One auction: the item (detail), its price range (floorPrice, ceilPrice, stepPrice), the highest
/// bid so far (price, 0 for none, by uname), the currency (cashType 1 coins, else gems), and its
/// times (startTime, endTime, leftTime, in seconds).
/// </summary>
public class AuctionDetail
{
    public int id;
    public SecretItem detail;
    public int cashType;
    public int floorPrice;
    public int ceilPrice;
    public int stepPrice;
    public int price;
    public string uname;
    public long startTime;
    public long endTime;
    public long leftTime;
}
