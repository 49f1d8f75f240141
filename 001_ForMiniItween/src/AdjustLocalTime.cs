using System;

/// <summary>
/// The server's clock as the client sees it: the difference between the server's time at login
/// (LoginData.ur_logintime, unix seconds) and the device clock then, added to the device clock
/// afterwards, so countdowns follow the server even when the device clock is wrong.
/// </summary>
public static class AdjustLocalTime
{
    //server time minus device time, in seconds
    private static long offsetSeconds = 0;

    /// <summary>
    /// Called with the server's time of the login reply.
    /// </summary>
    public static void calculateOffsetTime(long serverUnixTime)
    {
        offsetSeconds = serverUnixTime - DateHelper.DateTimeToUnixTimeStamp(DateTime.UtcNow);
    }

    /// <summary>
    /// The server's time now, unix seconds.
    /// </summary>
    public static long getServerUnixTimeNow()
    {
        return DateHelper.DateTimeToUnixTimeStamp(DateTime.UtcNow) + offsetSeconds;
    }

    /// <summary>
    /// The server's time now, as local clock time (comparable with
    /// DateHelper.UnixTimeStampToDateTime(t, false)).
    /// </summary>
    public static DateTime getServerTimeNow()
    {
        return DateHelper.UnixTimeStampToDateTime(getServerUnixTimeNow(), false);
    }
}
