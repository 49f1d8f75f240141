// What every pet is, from its row of the petData table: number, name, element, kind, rarity, team cost and size.
public class PetBasicData
{
    //pet number in the petData table
    public int number;
    public string name;
    //element, as Attribute / Property_Type (1 fire ... 5 dark)
    public int attribute;
    //kind, as Kind_Type (1 attack ... 5 holy, 7 and 8 materials)
    public int type;
    public int rarity;
    public int teamOverload;
    public int size;

    /// <summary>
    /// Pets compare as their own CompareTo(object) orders them.
    /// </summary>
    public int CompareTo(Pet other)
    {
        return ((System.IComparable)this).CompareTo(other);
    }
}
