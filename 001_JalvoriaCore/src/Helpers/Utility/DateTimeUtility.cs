/*
 * Date formatting and calendar helpers that treat 1 January 1900 (MinDate) as no date, so most
 * formatters return an empty string for it. Month and day names follow the current culture, while
 * quoted separators stay literal.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace Jalvoria.Core.Helpers.Utility
{
    public static class DateTimeUtility
    {
        public static DateTime MinDate => new DateTime(1900, 1, 1);

        public static string GetDisplayDateTime(DateTime? startDate, DateTime? endDate)
        {
            string result;

            // When both ends are set, one date is printed with a time range; for example, 5 Mar
            // 2024 09:15 to 10:45 gives "05 Mar 24 (09:15 - 10:45)" in an English culture. Only a
            // start gives an empty string.
            if (startDate != null && startDate != MinDate && endDate != null && endDate != MinDate)
            {
                result = String.Concat(startDate?.ToString("dd MMM yy (HH:mm - "), endDate?.ToString("HH:mm)"));
            }
            else if(endDate  != null  && endDate  != MinDate)
            {
                result = GetDisplayDateTime((DateTime)endDate);
            }
            else
            {
                result = string.Empty;
            }

            return result;
        }

        public static string GetDisplayDateTime(DateTime date)
        {
            return date != MinDate ? date.ToString("dd MMM yy (HH:mm)") : string.Empty;
        }

        public static string GetDisplayDate(DateTime date)
        {
            return date != MinDate ? date.ToString("dd MMM yyyy") : string.Empty;
        }

        public static string GetFormattedUTCDateTime(this DateTime date)
        {
            // There is no MinDate check and no conversion: the value is printed as it is with a
            // literal Z, so the caller must pass a UTC time.
            return date.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'");
        }

        public static string GetFormattedTime(DateTime date)
        {
            return date != MinDate ? date.ToString("HH':'mm':'ss") : string.Empty;
        }

        public static string GetFormattedShortTime(DateTime date)
        {
            return date != MinDate ? date.ToString("HH':'mm") : string.Empty;
        }

        public static string GetFormattedDateTime(DateTime date)
        {
            return date != MinDate ? date.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss") : string.Empty;
        }

        public static string GetFormattedMonthYear(DateTime date)
        {
            return date != MinDate ? date.ToString("MMM yyyy") : string.Empty;
        }

        public static string GetFormattedDateWithStrDayAndMonth(DateTime date)
        {
            return date != MinDate ? date.ToString("dddd, dd MMMM yyyy") : string.Empty;
        }

        public static string GetFormattedDay(DateTime date)
        {
            return date != MinDate ? date.ToString("dd") : string.Empty;
        }

        public static string GetFormattedWeekday(DateTime date)
        {
            return date != MinDate ? date.ToString("dddd") : string.Empty;
        }

        public static DateTime FirstDayOfWeek(DateTime dt)
        {
            var cultureCalendar = Thread.CurrentThread.CurrentCulture;

            // Example: a Sunday in a Monday-first culture gives 0 - 1 = -1, which is corrected to
            // 6, so the result is the previous Monday at midnight.
            var diff = (int)dt.DayOfWeek - (int)cultureCalendar.DateTimeFormat.FirstDayOfWeek;
            if (diff < 0)
                diff += 7;

            return dt.AddDays(-1 * diff).Date;
        }

        public static IEnumerable<DateTime> EachCalendarDay(DateTime startDate, DateTime endDate)
        {
            // Both end days are included and each yielded value is a midnight; nothing is yielded
            // when startDate's day is after endDate's.
            for (var date = startDate.Date; date.Date <= endDate.Date; date = date.AddDays(1)) yield return date;
        }

        public static int GetMinutesDiff(DateTime firstDate, DateTime secondDate)
        {
            // The cast truncates toward zero, so 90.9 minutes gives 90, and the result is negative
            // when secondDate is earlier.
            return (int)(secondDate - firstDate).TotalMinutes;
        }

        public static DateTime ParseExact(string dateTime)
        {
            // Uses DateTime.Parse, not an exact pattern. AssumeUniversal treats text without an
            // offset as UTC and returns local time; text that does not parse throws
            // FormatException.
            return DateTime.Parse(dateTime, CultureInfo.CurrentCulture, DateTimeStyles.AssumeUniversal);
        }
    }
}
