// One row of the eatingmat table: the pets eaten to evolve (0 = none).

public class PetEvoMat
{
    public int pet_materialid;
    public int material_pet_num1;
    public int material_pet_num2;
    public int material_pet_num3;
    public int material_pet_num4;
    public int material_pet_num5;
}
