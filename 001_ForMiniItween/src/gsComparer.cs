using System.Collections;

/// <summary>
/// Pet box order by strength (GS), highest first; pets that tie keep the order they were got in (smaller id first).
/// </summary>
public class gsComparer : IComparer
{
    public int Compare(object a, object b)
    {
        Pet x = (Pet)a;
        Pet y = (Pet)b;
        int result = y.getGs().CompareTo(x.getGs());
        return result != 0 ? result : x.id.CompareTo(y.id);
    }
}
