/// <summary>
/// One prize of an event, day mission or recruit reward: type 0 coins and 1 gems (value the
/// amount), 2 a pet and 3 a skill book (rw_pet, in the server's pet form).
/// </summary>
public class RewardData
{
    public int type;
    public int value;
    public Gambling rw_pet;
}
