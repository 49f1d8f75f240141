// Game class MonsterManual (missing from the first commit; written from its callers).
public class MonsterManual
{
}
