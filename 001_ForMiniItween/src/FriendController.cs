// Game class FriendController (missing from the first commit; written from its callers).
public class FriendController
{
}
