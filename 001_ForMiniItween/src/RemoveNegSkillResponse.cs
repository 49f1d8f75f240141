/// <summary>
/// REMOVE_NEG_SKILL: a pet's skill removed.
/// </summary>
public class RemoveNegSkillResponse : Response
{
    public RemoveNegSkillData data;

    public RemoveNegSkillResponse()
    {
    }
}
