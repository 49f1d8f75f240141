/// <summary>
/// REMOVE_NEG_SKILL: removes the skill at a (1-based) slot index from a pet.
/// </summary>
public class RemoveNegSkillParam
{
    public int ur_id;
    public int petId;
    public int index;

    public RemoveNegSkillParam()
    {
    }

    public RemoveNegSkillParam(int ur_id, int petId, int index)
    {
        this.ur_id = ur_id;
        this.petId = petId;
        this.index = index;
    }
}
