/*
 * Formats dates and time spans as short human-readable text ("3 days ago", "26:05:03", weekday
 * plus time), adjusts a time by the local UTC offset, and tests for weekday office hours. Every
 * method is static and stateless and reads DateTime.Now where it needs the present.
 */
using System;

namespace Mitavan.Utils
{
    public class DateTimeUtils
    {
        public static string GetDateTimeAgo(DateTime d, bool compact = false) {
            TimeSpan ago = new TimeSpan(DateTime.Now.Ticks - d.Ticks);
            // Picks the largest fitting unit: 500 days gives 1.37 years, shown as ">1 year ago";
            // 90 days gives "3 months ago"; 40 days gives int(5.71), "5 weeks ago". Future dates
            // fall through to "seconds ago".
            if (ago.TotalDays >= 365) return formatAgo((float)(ago.TotalDays / 365.0), "year", "years");
            else if (ago.TotalDays > 60) return formatAgo((float)(ago.TotalDays / 30.0), "month", "months");
            else if (ago.TotalDays > 30) return formatAgo((int)(ago.TotalDays / 7.0), "week", "weeks");
            else if (ago.TotalDays > 2) return formatAgo((int)ago.TotalDays, "day", "days");
            else if (ago.TotalHours > 2) return formatAgo((int)ago.TotalHours, "hour", "hours");
            else if (ago.TotalMinutes > 1) return formatAgo((int)ago.TotalMinutes, "minute", "minutes");
            else return "seconds ago";
        }

        public static string GetDateTimeAgo(string dateTimeStr, bool compact = false) {
            var d = DateTime.MinValue;
            // Unparsable text gives an empty string instead of an exception.
            if (DateTime.TryParse(dateTimeStr, out d)) {
                return GetDateTimeAgo(d, compact);
            }
            else {
                return "";
            }
        }

        private static string formatAgo(int val, string singularis, string pluralis) {
            return val.ToString() + " " + (val > 1 ? pluralis : singularis) + " ago";
        }

        private static string formatAgo(float val, string singularis, string pluralis) {
            // A fraction above 0.1 adds ">": 1.37 gives ">1 year ago" and 2.05 gives "2 years
            // ago"; values below 2 take the singular.
            return ((val % 1) > 0.1 ? ">" : "") + ((int)val).ToString() + " " + (val >= 2 ? pluralis : singularis) + " ago";
        }

        public static DateTime AddUTCAdjustment(DateTime d) {
            // Adds the local offset for that date, so with an offset of +2 h, 10:00 becomes 12:00.
            return d.AddTicks(System.TimeZone.CurrentTimeZone.GetUtcOffset(d).Ticks);
        }

        public static string GetSpanInClosestUnit(TimeSpan span)
        {
            // Truncates within the chosen unit: 90 minutes stays "90 minutes" because hours must
            // exceed 2.
            if (span.TotalDays > 2) return ((int)span.TotalDays).ToString() + " days";
            else if (span.TotalHours > 2) return ((int)span.TotalHours).ToString() + " hours";
            else if (span.TotalMinutes > 1) return ((int)span.TotalMinutes).ToString() + " minutes";
            else return ((int)span.TotalSeconds).ToString() + " seconds";
        }

        public static string GetCompactDateTime(DateTime d)
        {
            var now = DateTime.Now;
            var span = new TimeSpan(now.Ticks - d.Ticks);
            // Same day shows only the time, under six days the weekday, the same year day and
            // month, and otherwise the short date.
            if (d.Date == now.Date) return d.ToString("HH:mm");
            else if (span.TotalDays < 6) return d.ToString("ddd HH:mm");
            else if (d.Year == now.Year) return d.ToString("d MMM HH:mm");
            else return d.ToShortDateString() + " " + d.ToString("HH:mm");
        }

        public static string FormatTimeSpanHHMMSS(TimeSpan total)
        {
            // Hours are not wrapped at 24: 26 h 5 min 3 s gives "26:05:03".
            var hh = ((int)total.TotalHours).ToString("00");
            var mm = total.Minutes.ToString("00");
            var ss = total.Seconds.ToString("00");

            return "" +
                hh + ":" +
                mm + ":" +
                ss
            ;

        }

        public static string FormatTimeSpanDaysHours(TimeSpan total)
        {
            string dd = "";
            // 2.5 days gives "2 days, 12 hours"; under one day only hours show, and minutes are
            // always dropped.
            if (total.TotalDays >= 1)
            {
                dd = ((int)total.TotalDays).ToString("0") + " days, ";
            }
            string hh = total.Hours.ToString("0") + " hours";

            return "" +
                dd +
                hh
            ;
        }

        public static bool IsWithinOfficeHours(DateTime time, bool minimal) {
            if (time.DayOfWeek == DayOfWeek.Saturday || time.DayOfWeek == DayOfWeek.Sunday) {
                return false;
            }
            else if (minimal) {
                // Hour checks are inclusive of the whole last hour: the full range runs 08:00 to
                // 17:59 on weekdays, the minimal one 10:00 to 15:59.
                return time.Hour >= 10 && time.Hour <= 15;
            }
            else {
                return time.Hour >= 8 && time.Hour <= 17;
            }
        }
    }
}
