using System.Collections.Generic;

/// <summary>
/// Skill book order by id: the order the books were got in, oldest first.
/// </summary>
public class bookIdComparer : IComparer<SkillBook>
{
    public int Compare(SkillBook x, SkillBook y)
    {
        return x.id.CompareTo(y.id);
    }
}
