/*
 * Keeps one saved enemy position per index in a list owned by a lazily created singleton.
 */
using UnityEngine;
using System.Collections.Generic;

public class BanEnemyPos
{
    private static BanEnemyPos _Instance;

    public static BanEnemyPos Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new BanEnemyPos();
            }
            return _Instance;
        }
    }

    List<BanEnemyPosItem> list = new List<BanEnemyPosItem>();

    /// <summary>
    /// An existing index is overwritten in place and a new one is appended, so indexes stay unique.
    /// </summary>
    public void Add(int index, Vector3 pos)
    {
        foreach (BanEnemyPosItem item in list)
        {
            if (item.index == index)
            {
                item.posX = pos.x;
                item.posY = pos.y;
                item.posZ = pos.z;
                return;
            }
        }
        //没找到直接添加
        BanEnemyPosItem temp = new BanEnemyPosItem();
        temp.index = index;
        temp.posX = pos.x;
        temp.posY = pos.y;
        temp.posZ = pos.z;
        list.Add(temp);
    }

    /// <summary>
    /// 根据index获取保存的位置 如果没有找到则返回0;
    /// </summary>
    /// <returns></returns>
    public Vector3 Get(int index, out bool canFind)
    {
        foreach (BanEnemyPosItem item in list)
        {
            if (item.index == index)
            {
                canFind = true;
                return new Vector3(item.posX, item.posY, item.posZ);
            }
        }
        canFind = false;
        return Vector3.zero;
    }

    /// <summary>
    /// Returns a new array, but it holds the same item objects as the list.
    /// </summary>
    public BanEnemyPosItem[] Save()
    {
        return list.ToArray();
    }

    public void Load(BanEnemyPosItem[] items)
    {
    }
}

public class BanEnemyPosItem
{
    public int index;
    public float posX;
    public float posY;
    public float posZ;
}
