// Side a pet fights on.
public enum CAMP_TYPE
{
    CAMP_SELF_ARMY = 0,
    CAMP_ENMEY_ARMY = 1,
}
