// Game class LevelInformationController (missing from the first commit; written from its callers).
public class LevelInformationController
{
}
