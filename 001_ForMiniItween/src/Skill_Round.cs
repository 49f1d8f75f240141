// Rounds a pet still waits before its skill can be cast again.

public class Skill_Round
{
    public skill pskill;
    public int leftRound;
    public int pve_index;
    public Skill_Round(skill pskill, int leftRound, int pve_index)
    {
        this.pskill = pskill;
        this.leftRound = leftRound;
        this.pve_index = pve_index;
    }
}
