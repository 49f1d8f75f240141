/// <summary>
/// PET_EVOLUTION: the pet that evolves (var_petid) and the pets eaten as material.
/// </summary>
public class PetEvolutionParam
{
    public int ur_id;
    public int var_petid;
    public int[] mat_petList;

    public PetEvolutionParam()
    {
    }

    public PetEvolutionParam(int ur_id, int var_petid, int[] mat_petList)
    {
        this.ur_id = ur_id;
        this.var_petid = var_petid;
        this.mat_petList = mat_petList;
    }
}
