// Game class UserGuide (missing from the first commit; written from its callers).
public class UserGuide
{
}
