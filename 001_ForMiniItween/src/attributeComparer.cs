using System.Collections;

/// <summary>
/// Pet box order by element (Property_Type order: heart, fire, water, wood, bright, dark); pets that tie keep the order they were got in (smaller id first).
/// </summary>
public class attributeComparer : IComparer
{
    public int Compare(object a, object b)
    {
        Pet x = (Pet)a;
        Pet y = (Pet)b;
        int result = x.attribute.CompareTo(y.attribute);
        return result != 0 ? result : x.id.CompareTo(y.id);
    }
}
