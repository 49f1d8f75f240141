
/// <summary>
/// Integer task type codes. Convert maps a lottery randType string to one of them: friendShip to
/// FDLOTTERY, stone and free to STONELOTTERY, book to SKILLLOTTERY, egg12 to STONE12LOTTERY and
/// 12FdEgg to FD12LOTTERY. Any other value, including null, maps to 0.
/// </summary>
public class TaskType
{
	public const int LEVEL=1;
	public const int APPLYFRIEND=2;
	public const int UPGRADEPET=3;
	public const int EVOPET=4;
	public const int ADDSKILL=5;
	public const int FDLOTTERY=6;
	public const int STONELOTTERY=7;
	public const int SKILLLOTTERY=8;
	public const int STONE12LOTTERY=9;
    public const int FD12LOTTERY = 10;
    public const int AGREEFRIEND = 11;
    public const int CONTINUOUS_LOGIN = 12;

	public static int Convert(string param)
	{
		int lottertType=0;
		if("friendShip"==param)
		{
			lottertType=FDLOTTERY;
		}else if("stone"==param)
		{
			lottertType=STONELOTTERY;
		}else if("book"==param)
		{
			lottertType=SKILLLOTTERY;
		}else if("egg12"==param)
		{
			lottertType=STONE12LOTTERY;
		}else if("12FdEgg"==param)
		{
			lottertType=FD12LOTTERY;
		}else if("free"==param)
		{
			lottertType=STONELOTTERY;
		}
		return lottertType;
	}
}
