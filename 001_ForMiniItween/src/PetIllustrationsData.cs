// One row of the PetInfo table as the encyclopedia reads it.

public class PetIllustrationsData
{
    public int number;
    public string name;
    public string describe;
}
