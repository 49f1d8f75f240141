// Game class AdjustLocalTime (missing from the first commit; written from its callers).
public class AdjustLocalTime
{
}
