// The numbers of one effect row; what each means depends on Effect.operation.

public class EffectParameter
{
    public int type;
    public int ability;
    public float percent;
    public float percent1;
    public int round;
    public int[] skill;
    public int pearlfrom;
    public int pearlto;
    public int[] pearlfromArr;
    public int[] pearltoArr;
    public int skip;
    public int effectCnt;
    public float pearlTimeAdd;
    public string notice;
}
