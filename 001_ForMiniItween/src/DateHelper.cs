using System;

/// <summary>
/// Conversions between unix seconds and DateTime, and the texts of times and countdowns.
/// Texts with a time in them take it through string.Format placeholders: a countdown
/// (ReplaceTime) {0} days, {1} hours, {2} minutes, {3} seconds; a date (ReplaceTimeMin,
/// ReplaceTimeSecond) {0} year, {1} month, {2} day, {3} hour, {4} minute, {5} second.
/// </summary>
public static class DateHelper
{
    private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// A unix time in seconds as a DateTime: universal time when isUtc, else local clock time.
    /// </summary>
    public static DateTime UnixTimeStampToDateTime(long unixTimeStamp, bool isUtc)
    {
        DateTime utc = epoch.AddSeconds(unixTimeStamp);
        return isUtc ? utc : utc.ToLocalTime();
    }

    /// <summary>
    /// Unix seconds of a DateTime; one not marked universal is taken as local clock time.
    /// </summary>
    public static long DateTimeToUnixTimeStamp(DateTime dateTime)
    {
        DateTime utc = dateTime.Kind == DateTimeKind.Utc ? dateTime : dateTime.ToUniversalTime();
        return (long)Math.Floor((utc - epoch).TotalSeconds);
    }

    /// <summary>
    /// Unix seconds of a local clock time, whatever the DateTime is marked as.
    /// </summary>
    public static long LocalDateTimeToUnixTimeStamp(DateTime localTime)
    {
        DateTime local = DateTime.SpecifyKind(localTime, DateTimeKind.Local);
        return DateTimeToUnixTimeStamp(local.ToUniversalTime());
    }

    /// <summary>
    /// "mm:ss", e.g. 2 and 5 give "02:05".
    /// </summary>
    public static string generateCounting(int min, int second)
    {
        return min.ToString("00") + ":" + second.ToString("00");
    }

    /// <summary>
    /// The time left from curTime to endTime (unix seconds) as "hh:mm:ss", hours counted past 24;
    /// "00:00:00" once endTime has passed.
    /// </summary>
    public static string generateCounting(long curTime, long endTime)
    {
        long left = endTime - curTime;
        if (left < 0)
        {
            left = 0;
        }
        long hours = left / 3600;
        long minutes = (left % 3600) / 60;
        long seconds = left % 60;
        return hours.ToString("00") + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
    }

    /// <summary>
    /// A time span as "hh:mm:ss" (isFormatHour) or "mm:ss", the first unit counting the whole
    /// span; a negative span shows as zero.
    /// </summary>
    public static string generateLeftTiming(TimeSpan ts, bool isFormatHour)
    {
        if (ts < TimeSpan.Zero)
        {
            ts = TimeSpan.Zero;
        }
        if (isFormatHour)
        {
            return ((long)ts.TotalHours).ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
        }
        return ((long)ts.TotalMinutes).ToString("00") + ":" + ts.Seconds.ToString("00");
    }

    /// <summary>
    /// The text with the time left until endTime (server clock); empty once endTime has passed.
    /// withSeconds false leaves the seconds at 0 and rounds the minutes up.
    /// </summary>
    public static string ReplaceTime(string txt, DateTime endTime, bool withSeconds)
    {
        TimeSpan left = endTime - AdjustLocalTime.getServerTimeNow();
        if (left <= TimeSpan.Zero)
        {
            return string.Empty;
        }
        if (!withSeconds)
        {
            left = TimeSpan.FromMinutes(Math.Ceiling(left.TotalMinutes));
        }
        return string.Format(txt, left.Days, left.Hours, left.Minutes, withSeconds ? left.Seconds : 0);
    }

    /// <summary>
    /// The text with a date, to the minute.
    /// </summary>
    public static string ReplaceTimeMin(string txt, DateTime time)
    {
        return string.Format(txt, time.Year, time.Month.ToString("00"), time.Day.ToString("00"),
            time.Hour.ToString("00"), time.Minute.ToString("00"), 0);
    }

    /// <summary>
    /// The text with a date, to the second.
    /// </summary>
    public static string ReplaceTimeSecond(string txt, DateTime time)
    {
        return string.Format(txt, time.Year, time.Month.ToString("00"), time.Day.ToString("00"),
            time.Hour.ToString("00"), time.Minute.ToString("00"), time.Second.ToString("00"));
    }
}
