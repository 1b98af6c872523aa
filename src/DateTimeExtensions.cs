/*
 * Helpers that turn DateTime values into ages, fixed-format text and Unix or millisecond
 * timestamps, all measured from one shared UTC epoch field. It also estimates when the machine was
 * set up, using file creation times.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace GaldeDex {
    static class DateTimeExtensions {

        internal static int Age(this DateTime birthDate, DateTime now) {
            // ~ https://social.msdn.microsoft.com/Forums/fr-FR/b6c806c3-3482-4e7e-b15f-69e84aeb62e8/getting-age-from-datetime-variable-cs?forum=programmingfr
            int age = now.Year - birthDate.Year;
            // Subtracts one when the birthday has not yet come in the current year. For example,
            // with a birth at month 3 day 15, a check at month 3 day 10 and a year difference of
            // 24, the months match and the day difference is -5, so the result is 23.
            if ((now.Month - birthDate.Month) < 0 || ((now.Month - birthDate.Month == 0) && (now.Day - birthDate.Day) < 0))
                age--;
            return age;
        }

        internal static int Age2(this DateTime birthDate, DateTime now) {
            // Save today's date.
            var today = now;
            // Calculate the age.
            var age = today.Year - birthDate.Year;
            // Go back to the year in which the person was born in case of a leap year
            if (birthDate.Date > today.AddYears(-age)) age--;
            return age;
        }

        /// <summary>
        /// The first of the formats SQLiteExtensions reads dates back with.
        /// </summary>
        internal static string ToIsoString(this DateTime date) { return date.ToString("yyyy-MM-ddTHH:mm:ssK", CultureInfo.InvariantCulture); }

        internal static string FormatDate(this DateTime date) { return date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture); }

        internal static readonly DateTime UnixTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Takes milliseconds since the epoch, the unit Java timestamps use, and returns a UTC
        /// value.
        /// </summary>
        internal static DateTime JavaToUtcTime(double unixTimeStamp) { return UnixTime.AddMilliseconds(unixTimeStamp); }

        /// <summary>
        /// Converts to UTC first, treating an Unspecified kind as local, then drops fractional
        /// seconds through the int cast.
        /// </summary>
        internal static int ToUnixTime(this DateTime date) { return (int)date.ToUniversalTime().Subtract(UnixTime).TotalSeconds; }

        internal static DateTime UnixTimeToUtcTime(int unixTimeStamp) { return UnixTime.AddSeconds(unixTimeStamp); }

        internal static DateTime GetMachineTime()
        {
            // Tries the oldest WindowsUpdate log creation time first, then the creation time of
            // User32.dll. It falls back to the current local time only when neither is found.
            var di = new DirectoryInfo("c:\\windows\\logs\\");
            var file = di.GetFiles("WindowsUpdate*");
            if (file.Any())
                return file.Select(a => a.CreationTime).OrderBy(a => a).First();

            var file2 = new FileInfo("c:\\windows\\System32\\User32.dll");
            if (file2.Exists)
                return file2.CreationTime;

            return DateTime.Now;
        }
    }
}
