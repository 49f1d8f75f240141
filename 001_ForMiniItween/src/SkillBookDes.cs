/// <summary>
/// Skill book description record: id keys SkillController.skillbookDic, and getSkillBookDes returns
/// remark.
/// </summary>
public class SkillBookDes
{
	public int id;
    public string remark;
}
