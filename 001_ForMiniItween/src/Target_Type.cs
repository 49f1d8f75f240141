// Target of an enemy passive effect (Effect.target).
public enum Target_Type
{
    self = 1,
    anyOurs = 2,
    anyOne5 = 5,
}
