using System.Collections;

/// <summary>
/// Pet box order by speed, highest first; pets that tie keep the order they were got in (smaller id first).
/// </summary>
public class speedComparer : IComparer
{
    public int Compare(object a, object b)
    {
        Pet x = (Pet)a;
        Pet y = (Pet)b;
        int result = y.speed.CompareTo(x.speed);
        return result != 0 ? result : x.id.CompareTo(y.id);
    }
}
