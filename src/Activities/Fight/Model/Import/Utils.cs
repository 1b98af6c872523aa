using System;
using System.Globalization;

namespace GaldeDex.Activities.Fight.Model.Import
{
    static class Utils
    {
        /// <summary>
        /// A number's text with its decimal point (dot or comma) dropped and the given count of
        /// decimals kept, e.g. "52,5" with 1 gives "525" and "52" gives "520".
        /// </summary>
        internal static string ChangePointSymbol(string text, int decimals)
        {
            var value = decimal.Parse(text.Trim().Replace(',', '.'), CultureInfo.InvariantCulture);
            return decimal.Round(value * (decimal)Math.Pow(10, decimals)).ToString(CultureInfo.InvariantCulture);
        }
    }
}
