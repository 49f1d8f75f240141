/*
 * Plain data for tile grids: a tile's column, row and type, a typed list of tiles, and a tile
 * subtype that counts matching orthogonal neighbours in a row-first int grid.
 */
using System.Collections.Generic;

//连锁
public class DisappearInfo
{
    public List<TileInfo> list;
    public int i_Type;

    public DisappearInfo(int type)
    {
        i_Type = type;
        list = new List<TileInfo>();
    }
}

/// <summary>
/// 棋子信息
/// </summary>
public class TileInfo
{
    public int x;
    public int y;
    public int type;

    public TileInfo(int x, int y, int type)
    {
        this.x = x;
        this.y = y;
        this.type = type;
    }
}

public class TileInfoNeighbour : TileInfo
{
    public int neighbourCount;

    /// <summary>
    /// The type is fixed at -1, so only the position and neighbourCount are set.
    /// </summary>
    public TileInfoNeighbour(int x, int y, int neighbourCount) : base(x, y, -1)
    {
        this.neighbourCount = neighbourCount;
    }

    public TileInfoNeighbour(int x, int y) : base(x, y, -1)
    {
        neighbourCount = 0;
    }

    /// <summary>
    /// Reads data[y][x], so rows come first; x is bounded by Manager.St_Self.I_Lie and y by I_Hang.
    /// Values match when equal modulo 6, so 2 and 8 match, and the count ends between 0 and 4.
    /// </summary>
    public void CalculateNeighbour(int[][] data)
    {
        neighbourCount = 0;
        if (x >= 0 && x < Manager.St_Self.I_Lie)
        {
            if (y - 1 >= 0 && data[y][x] % 6 == data[y - 1][x] % 6)
            {
                neighbourCount++;
            }
            if (y + 1 < Manager.St_Self.I_Hang && data[y][x] % 6 == data[y + 1][x] % 6)
            {
                neighbourCount++;
            }
        }

        if (y >= 0 && y < Manager.St_Self.I_Hang)
        {
            if (x - 1 >= 0 && data[y][x] % 6 == data[y][x - 1] % 6)
            {
                neighbourCount++;
            }
            if (x + 1 < Manager.St_Self.I_Lie && data[y][x] % 6 == data[y][x + 1] % 6)
            {
                neighbourCount++;
            }
        }
    }
}
