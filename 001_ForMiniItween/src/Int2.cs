// A cell of the gem board: x is the row, y the column (Manager's path search).

public class Int2
{
    public int x;
    public int y;

    public Int2(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}
