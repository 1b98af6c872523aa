/*
 * Checks formats with regular expressions: a whole-string e-mail pattern, and a phone check that
 * trims trailing text, tests parts with IsPhone and rewrites digit-only numbers with a plus
 * prefix.
 */
using System.Text.RegularExpressions;

namespace GaldeDex.Helpers
{
    class RegexUtils
    {
        public static bool IsValidEmail(string strIn)
        {
            try
            {
                // Return true if strIn is in valid e-mail format. 
                return Regex.IsMatch(strIn,
                       @"^(?("")(""[^""]+?""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
                       @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-0-9a-z]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$",
                       RegexOptions.IgnoreCase);
            }
            catch { throw; }
        }

        public static bool IsValidPhone(ref string phone)
        {
            try
            {
                var Ok = true;
                // Cuts from the first comma or plus sign to the end in one match; that cut text
                // must itself pass IsPhone.
                phone = Regex.Replace(phone, @",\s*.+$|\s*\+\s*.+$", (match) => {
                    Ok = IsPhone(match.Value);
                    return "";
                });

                Ok = Ok && IsPhone(phone);
                // Ten or more bare digits keep their last ten, e.g. 89161234567 becomes
                // +79161234567.
                phone = Regex.IsMatch(phone, @"^\d{10}\d*$") ? $"+7{phone.Substring(phone.Length - 10)}" : phone;

                return Ok && Regex.IsMatch(phone, @"^\+[0-9\s\(\).-]*\d+$", RegexOptions.IgnoreCase);
            }
            catch { throw; }
        }

        static bool IsPhone(string phone)
        {
            try
            {
                var invalid = false;
                // Any match, separator or not, sets invalid, so only text without spaces,
                // brackets, dots or hyphens, led and ended by a digit or plus, passes; then length
                // 10 or 11 passes, as do 12 or more not led by a plus.
                var num = Regex.Replace(phone, @"(^[^\d+]|[^\d+]$)|[\s\(\).-]+", (match) => {
                    invalid = true;
                    return "";
                });

                var l = num.Length;
                return invalid ? false : l > 9 && l < 12 || (l > 11 && num[0] != '+');
            }
            catch { throw; }
        }
    }
}
