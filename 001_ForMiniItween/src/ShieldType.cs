// Which shield a pet in the battle shows.
public enum ShieldType
{
    None,
    SHIELD,
    GODFARM,
}
