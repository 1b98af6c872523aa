/*
 * Measures how similar two strings are. Matching slides a window of a given length over the first
 * string and counts windows found anywhere in the second; IndistinctMatching uses one-character
 * windows and compares that count, over the shorter length, with a percentage threshold.
 */
using System;

namespace GaldeDex.Helpers
{
    /// <summary>
    /// LngCountLike counts matching windows; LngSubRows ends as the window length if any matched,
    /// otherwise 0.
    /// </summary>
    public class RetCount
    {
        public int LngSubRows;
        public int LngCountLike;
    }
    public static class FuzzyCompare
    {
        private static RetCount Matching(string sInputA, string sInputB, int lngLen)
        {
            try
            {
                var sTemp = "";
                var retval = new RetCount();
                var lngLenLow = 0;

                var lA = sInputA.Length;
                var lB = sInputB.Length;
                if (lA == 0 || lB == 0)
                    return retval;

                lngLenLow = (lA < lB) ? lA : lB;
                if (lngLenLow == 0)
                    return retval;
                // A zero window or one longer than either string returns zero counts; otherwise lA
                // - lngLen + 1 windows are checked.
                if (lngLen == 0 || lngLenLow < lngLen)
                    return retval;

                for (var lCnt = 0; lCnt <= lA - lngLen; ++lCnt)
                {
                    sTemp = sInputA.Substring(lCnt, lngLen);
                    if (sInputB.LastIndexOf(sTemp) != -1)
                    {
                        ++retval.LngCountLike;
                        retval.LngSubRows = (sTemp.Length > retval.LngSubRows) ? sTemp.Length : retval.LngSubRows;
                    }
                }
                return retval;
            }
            catch { throw; }
        }

        /// <summary>
        /// Returns 1 when the share of sInputMatching's characters found in sInputStandart, over
        /// the shorter length, exceeds (100 - maxMatching)/100. Returns 0 for null or empty input.
        /// </summary>
        public static int IndistinctMatching(int maxMatching, string sInputMatching, string sInputStandart)
        {
            try
            {
                // E.g. maxMatching 70, abcd against abxy: a and b are found, 2 / 4 = 0.5, above
                // (100 - 70) / 100 = 0.3, so 1; repeats count each time, so aaa against a scores
                // 3.
                return string.IsNullOrEmpty(sInputMatching) || string.IsNullOrEmpty(sInputStandart) ? default :
                    ((Matching(sInputMatching, sInputStandart, 1).LngCountLike /
                    (sInputMatching.Length < sInputStandart.Length ? (float)sInputMatching.Length : (float)sInputStandart.Length)) -
                    (100 - maxMatching) / (float)100) > 0 ? 1 : 0;
            }
            catch { throw; }
        }
    }
}
