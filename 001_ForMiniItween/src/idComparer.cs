using System.Collections;

/// <summary>
/// Pet box order by id: the order the pets were got in, oldest first.
/// </summary>
public class idComparer : IComparer
{
    public int Compare(object a, object b)
    {
        return ((Pet)a).id.CompareTo(((Pet)b).id);
    }
}
