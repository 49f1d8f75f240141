/// <summary>
/// State of a day mission's prize (its state number from the server): not reached yet, ready, taken, or past its day.
/// </summary>
public enum EDayMissionType
{
    CantGet = 0,
    CanGet = 1,
    AlreadyGet = 2,
    OutTime = 3,
}
