// Game class TemporyData (missing from the first commit; written from its callers).
public class TemporyData
{
}
