/// <summary>
/// A VIP shop item: the pet or skill book (monster; a number from 3000 to 4999 is a book) and its
/// price in gems.
/// </summary>
public class MonsterPerStone
{
    public Pet monster;
    public int stone;
}
