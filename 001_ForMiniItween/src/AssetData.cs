// The game's loaded-asset record, handed to a loadCompleteTask (GameDelegates.cs); no caller reads a member of it.
public class AssetData
{
}
