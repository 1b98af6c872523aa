using System;
using System.Text.RegularExpressions;

namespace GaldeDex.Helpers
{
    class NumberUtils
    {        
        static readonly Regex _rxNumber = new Regex(@"\d+", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// If the value is longer than one character, has digits and findNumber accepts it, recurse on the digit run matched from
        /// the last character onward. Otherwise return the value, or null when empty.
        /// </summary>
        internal static string GetNumber(string nearestNumber, Func<string, bool> findNumber)
        {
            try
            {
                return _rxNumber.IsMatch(nearestNumber) && findNumber(nearestNumber) && nearestNumber.Length > 1
                    ? GetNumber(_rxNumber.Match(nearestNumber, nearestNumber.Length - 1).Value, findNumber)
                    : string.IsNullOrEmpty(nearestNumber) ? null : nearestNumber;
            }
            catch { throw; }
        }
    }
}
