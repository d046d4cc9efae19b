namespace BrideMex.Account.Application.Common.Utilities;

public static class DateTimeUtil
{
    /// <summary>
    /// Converts a UTC time to the given time zone; an unknown zone leaves the time as it is.
    /// </summary>
    public static DateTime ToTimeZone(this DateTime dateTime, string timeZoneId)
    {
        if (string.IsNullOrEmpty(timeZoneId) || !TimeZoneInfo.TryFindSystemTimeZoneById(timeZoneId, out var timeZone))
            return dateTime;
        return TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(dateTime, DateTimeKind.Utc), timeZone);
    }

    public static string ToTimeZoneString(this DateTime dateTime, string timeZoneId, bool withTime) =>
        (withTime ? dateTime.ToString("MMM d, yyyy h:mm tt") : dateTime.ToString("MMM d, yyyy")) + $" ({timeZoneId})";

    public static string ToFullMonthFormat(this DateTime dateTime) => dateTime.ToString("MMMM d, yyyy");

    /// <summary>
    /// Today's times show the hour, yesterday's "Yesterday", older ones the date, with the hour when asked.
    /// </summary>
    public static string ToPrettyString(this DateTime dateTime, bool withTime)
    {
        var days = (DateTime.Now.Date - dateTime.Date).Days;
        if (days == 0)
            return dateTime.ToString("h:mm tt");
        var day = days == 1 ? "Yesterday" : dateTime.ToString("MMM d, yyyy");
        return withTime ? $"{day} {dateTime:h:mm tt}" : day;
    }
}
