/*
 * Text helpers for layout and headers. They measure a TextBlock at its natural size, give Roman
 * numerals for 1 to 10, and trim text from the end until it fits a pixel width. They also pick one
 * of several '^'-separated header formats by how many sportsmen, teams or fights there are. The
 * chosen format is applied to each item through TryFormat, which fills {Property} placeholders by
 * reflection, with small regex and number helpers used along the way.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows;
using GaldeDex.DataObjects.Model;

namespace GaldeDex.Helpers
{
    static class TextUtils
    {
        /// <summary>
        /// Only 1 to 10 are present, so Arab2Rim throws KeyNotFoundException for 0, 11 or any other
        /// value.
        /// </summary>
        static readonly Dictionary<int, string> _rimSet = new Dictionary<int, string> { { 1, "I" }, { 2, "II" }, { 3, "III" }, { 4, "IV" }, { 5, "V" }, { 6, "VI" }, { 7, "VII" }, { 8, "VIII" }, { 9, "IX" }, { 10, "X" } };

        internal static Size GetDesiredSize(this TextBlock textBlock)
        {
            // Measuring with infinite space gives the text's natural unwrapped width, which
            // SmartEndTrim compares against its limit.
            textBlock.Measure(_availableSize);
            return textBlock.DesiredSize;
        }

        internal static string Arab2Rim(int value)
        {
            return _rimSet[value];
        }

        internal static string SmartEndTrim(string text, int limitSize)
        {
            // Null text or a zero limit returns null; creating a TextBlock needs an STA thread, as
            // for any WPF control.
            if ((text == null)
                || (limitSize == 0)
                )
                return null;

            var txtBlock = new TextBlock() { Text = text };
            var size = txtBlock.GetDesiredSize();
            // Empty text measures zero wide and also returns null.
            if (size.Width == 0)
                return null;
            int diff = 0;
            int newSizeInt = (int)size.Width;
            // One character is dropped from the end on each pass and the text is measured again.
            // Widths are truncated to int, so 30.9 passes a limit of 30. With a limit of 30, if
            // "Hello" measures 33 and "Hell" measures 26, the result is "Hell"; a negative limit
            // trims to the empty string.
            while (newSizeInt > limitSize && diff < text.Length)
            {
                diff++;
                txtBlock.Text = text.Substring(0, text.Length - diff);
                var size2 = txtBlock.GetDesiredSize();
                newSizeInt = (int)size2.Width;
            }

            return txtBlock.Text;
        }

        internal static string FormatSportsmans(string format, IEnumerable<ISportsmanModel> list)
        {
            var header = null as string;
            // Alternatives separated by '^' are tried in order, and the first one whose required
            // count the list reaches is used; if none fits, the result is null.
            var lists = format.Split('^');
            var count = lists.Count();
            for (var countIndex = 0; countIndex < count; countIndex++)
            {
                var skippingFormat = lists[countIndex];
                // A single "{N*}" marker sets the required count to N; a part with two or more
                // markers falls through to the suffix rules below.
                var inTimes = skippingFormat.RegexMatches(@"{(\d+)\*}");
                if (inTimes?.Count == 1)
                {
                    var inTime = inTimes[0];
                    // A marker with N of 0 leaves the part unused, and the loop moves on to the
                    // next alternative.
                    if (inTime.Groups[1].Value.IsPositiveNumber())
                    {
                        var inTimeNumber = int.Parse(inTime.Groups[1].Value);
                        // Example: "{3*}{Name}^{Name}" with two sportsmen skips the first part and
                        // formats both sportsmen with "{Name}".
                        if (list.Count() < inTimeNumber)
                            continue;
                        // The first N items are each formatted onto their own line after the
                        // marker is removed, since TryFormat would otherwise leave "{N*}" in the
                        // text; each item is cast to SportsmanModel, so any other implementation
                        // throws InvalidCastException.
                        if (header == null)
                            header = string.Join("\r\n",
                                list
                                .Take(inTimeNumber)
                                .Select(lst => ((SportsmanModel)lst).TryFormat(skippingFormat.RegexReplace(@"{(\d+\*)}", ""))));
                        break;
                    }
                }
                else
                if (skippingFormat.EndsWith("+"))
                {
                    // A part ending in "+" needs at least four items and formats exactly the first
                    // four; the "+" stays in the formatted text.
                    if (list.Count() < 4)
                        continue;
                    if (header == null)
                        header = string.Join("\r\n",
                            list
                            .Take(4)
                            .Select(lst => ((SportsmanModel)lst).TryFormat(skippingFormat)));
                    break;
                }
                else
                if (skippingFormat.EndsWith("-"))
                {
                    // A part ending in "-" needs at least three items and formats exactly the
                    // first three; the "-" stays in the text.
                    if (list.Count() < 3)
                        continue;
                    if (header == null)
                        header = string.Join("\r\n",
                            list
                            .Take(3)
                            .Select(lst => ((SportsmanModel)lst).TryFormat(skippingFormat)));
                    break;
                }
                else
                {
                    // Any other part needs at least two items and formats exactly the first two.
                    if (list.Count() < 2)
                        continue;
                    if (header == null)
                        header = string.Join("\r\n",
                            list
                            .Take(2)
                            .Select(lst => ((SportsmanModel)lst).TryFormat(skippingFormat)));
                    break;
                }
            }

            return header;
        }

        internal static string FormatTeams(string format, IEnumerable<ITeamModel> list)
        {
            var header = null as string;
            // Same selection rules as FormatSportsmans, with each item cast to TeamModel.
            var lists = format.Split('^');
            var count = lists.Count();
            for (var countIndex = 0; countIndex < count; countIndex++)
            {
                var skippingFormat = lists[countIndex];
                var inTimes = skippingFormat.RegexMatches(@"{(\d+)\*}");
                if (inTimes?.Count == 1)
                {
                    var inTime = inTimes[0];
                    if (inTime.Groups[1].Value.IsPositiveNumber())
                    {
                        var inTimeNumber = int.Parse(inTime.Groups[1].Value);
                        if (list.Count() < inTimeNumber)
                            continue;
                        if (header == null)
                            header = string.Join("\r\n",
                                list
                                .Take(inTimeNumber)
                                .Select(lst => ((TeamModel)lst).TryFormat(skippingFormat.RegexReplace(@"{(\d+\*)}", ""))));
                        break;
                    }
                }
                else
                if (skippingFormat.EndsWith("+"))
                {
                    if (list.Count() < 4)
                        continue;
                    if (header == null)
                        header = string.Join("\r\n",
                            list
                            .Take(4)
                            .Select(lst => ((TeamModel)lst).TryFormat(skippingFormat)));
                    break;
                }
                else
                if (skippingFormat.EndsWith("-"))
                {
                    if (list.Count() < 3)
                        continue;
                    if (header == null)
                        header = string.Join("\r\n",
                            list
                            .Take(3)
                            .Select(lst => ((TeamModel)lst).TryFormat(skippingFormat)));
                    break;
                }
                else
                {
                    if (list.Count() < 2)
                        continue;
                    if (header == null)
                        header = string.Join("\r\n",
                            list
                            .Take(2)
                            .Select(lst => ((TeamModel)lst).TryFormat(skippingFormat)));
                    break;
                }
            }

            return header;
        }

        static readonly Size _availableSize = new Size(double.PositiveInfinity, double.PositiveInfinity);

        internal static string FormatFights(string format, List<IFightModel> list)
        {
            var header = null as string;
            // Same selection rules again; items are used through IFightModel, so no concrete type
            // is required.
            var lists = format.Split('^');
            var count = lists.Count();
            for (var countIndex = 0; countIndex < count; countIndex++)
            {
                var skippingFormat = lists[countIndex];
                var inTimes = skippingFormat.RegexMatches(@"{(\d+)\*}");
                if (inTimes?.Count == 1)
                {
                    var inTime = inTimes[0];
                    if (inTime.Groups[1].Value.IsPositiveNumber())
                    {
                        var inTimeNumber = int.Parse(inTime.Groups[1].Value);
                        if (list.Count() < inTimeNumber)
                            continue;
                        if (header == null)
                            header = string.Join("\r\n",
                                list
                                .Take(inTimeNumber)
                                .Select(lst => ((IFightModel)lst).TryFormat(skippingFormat.RegexReplace(@"{(\d+\*)}", ""))));
                        break;
                    }
                }
                else
                if (skippingFormat.EndsWith("+"))
                {
                    if (list.Count() < 4)
                        continue;
                    if (header == null)
                        header = string.Join("\r\n",
                            list
                            .Take(4)
                            .Select(lst => ((IFightModel)lst).TryFormat(skippingFormat)));
                    break;
                }
                else
                if (skippingFormat.EndsWith("-"))
                {
                    if (list.Count() < 3)
                        continue;
                    if (header == null)
                        header = string.Join("\r\n",
                            list
                            .Take(3)
                            .Select(lst => ((IFightModel)lst).TryFormat(skippingFormat)));
                    break;
                }
                else
                {
                    if (list.Count() < 2)
                        continue;
                    if (header == null)
                        header = string.Join("\r\n",
                            list
                            .Take(2)
                            .Select(lst => ((IFightModel)lst).TryFormat(skippingFormat)));
                    break;
                }
            }

            return header;
        }




        static readonly Point _emptyPoint = new Point(0, 0);

        internal static MatchCollection RegexMatches(this string text, string pattern)
        {
            return Regex.Matches(text, pattern);
        }

        internal static string RegexReplace(this string text, string pattern, string replacement)
        {
            return Regex.Replace(text, pattern, replacement);
        }

        internal static bool IsPositiveNumber(this string text)
        {
            int value;
            // "007" gives true, "0" or "-3" gives false, and a value beyond the int range fails to
            // parse and gives false.
            return int.TryParse(text, out value) && value > 0;
        }

        /// <summary>
        /// Replaces each "{Property}" in the format with that property of the model; a name the
        /// model lacks is left as written.
        /// </summary>
        internal static string TryFormat(this object model, string format)
        {
            // Names must match \w+, so "{3*}" is not a placeholder. A null model leaves every
            // placeholder as written, and a null property value becomes an empty string; for
            // example, "{Name} ({Age})" on an object with Name "Ann" and no Age property gives
            // "Ann ({Age})".
            return Regex.Replace(format, @"{(\w+)}", m =>
            {
                // GetProperty finds public properties by exact, case-sensitive name.
                var property = model?.GetType().GetProperty(m.Groups[1].Value);
                return property == null ? m.Value : $"{property.GetValue(model)}";
            });
        }
    }
}
