/// <summary>
/// Device settings of the options screen (push notifications 1: on, 0: off), kept by SharedPrefs
/// (slot 102).
/// </summary>
public class AndroidPrefs
{
    public int notificationStatus;

    public AndroidPrefs()
    {
    }

    public AndroidPrefs(int notificationStatus)
    {
        this.notificationStatus = notificationStatus;
    }
}
