/*
 * Extracts person names from free-form text with regular expressions and returns each as "F IO"
 * text. Parse first deletes punctuation-led word fragments and appends a dot to every word of two
 * or more characters, then lists those words and tries the name patterns _rxFI and then _rxShort,
 * which pair a leading word with up to three short parts. Text with no multi-character word goes
 * to the _rxIO and _rxIOCase1 patterns instead. Every collected FIOInfo is then stripped of noise
 * by two cleanup patterns, and empty results are dropped; all regexes are static and compiled, and
 * Parse keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using System.Text.RegularExpressions;


namespace GaldeDex.Data.Parsers
{
    internal partial class TrainersParser
    {
        [Flags]
        private enum FIO
        {
            None = 0x0
            ,F = 0x1
            ,I = 0x2
            ,O = 0x4
        }

        /// <summary>
        /// Result record printed as F, a space, then IO.
        /// </summary>
        private class FIOInfo
        {
            internal string F = "";
            internal string IO = "";

            /// <summary>
            /// True when either part is empty; only results of _CreateFIOInfo are checked with it,
            /// while entries holding one part are added without this test.
            /// </summary>
            internal bool IsNull()
            {
                return string.IsNullOrEmpty(this.F) || string.IsNullOrEmpty(this.IO);
            }

            public override string ToString()
            {
                return this.F + " " + this.IO;
            }
        }

        /// <summary>
        /// Runs of two or more characters that are not whitespace, digits, parentheses, '.', ',',
        /// '!' or '"'; Parse appends a dot after each, and since '.' is excluded the added dot
        /// never joins a later match.
        /// </summary>
        private static readonly Regex _rxWord = new Regex(@"[^\s!"".,0-9()]{2,}"
            ,RegexOptions.Compiled);
        /// <summary>
        /// Same pattern as _rxWord, used on the dotted text to list the words together with their
        /// positions.
        /// </summary>
        private static readonly Regex _rxFam = new Regex(@"[^\s!"".,0-9()]{2,}"
            ,RegexOptions.Compiled);
        /// <summary>
        /// A word of two or more non-space characters, a space, one character, an optional second
        /// one, a required '.' or ',', then an optional fourth character; groups 1 to 4 feed
        /// _CreateFIOInfo.
        /// </summary>
        private static readonly Regex _rxFI = new Regex(@"([^\s]{2,})\s(\S)\s?(\S?)\s?[.,]\s?(\S?)\s?[.,]?"
            ,RegexOptions.Compiled);
        /// <summary>
        /// Like _rxFI without the required punctuation; the lookbehinds tie each single character
        /// to the word before it, and with only three groups Groups[4] in Parse yields an empty
        /// value.
        /// </summary>
        private static readonly Regex _rxShort = new Regex(@"([^\s]{2,})\s((?<=[^\s]{2,}\s)[^\s])\.?\s?((?<=[^\s]{2,}\s[^\s]\s?)[^\s])\.?"
            ,RegexOptions.Compiled);
        private static readonly Regex _rxIO = new Regex("(^|[.,!\"\"]([^а-яА-ЯёЁ]*))((?![^\\sа-яА-ЯёЁ])[^\\sа-яА-ЯёЁ])[^\\sа-яА-ЯёЁ]*[.,]?([^а-яА-ЯёЁ]*?((?![^\\sа-яА-ЯёЁ])[^\\sа-яА-ЯёЁ])?[^\\sа-яА-ЯёЁ]*?[.,]?([^а-яА-ЯёЁ \"!]+?)[^а-яА-ЯёЁ]*?)?$"
            ,RegexOptions.Compiled);
        /// <summary>
        /// Six alternative layouts inside one outer group; Parse reads fixed group numbers to learn
        /// which layout matched.
        /// </summary>
        private static readonly Regex _rxIOCase1 = new Regex(@"("
                + @"(^([А-ЯЁ][а-яё]{2,})\s+([А-ЯЁ][а-яё]{2,})?)"
                + @"|([А-ЯЁ][а-яё]{2,}[^а-яёА-ЯЁ]*\s+(([А-ЯЁ].{2}))?$)"
                + @"|([.,!\""\""]*[А-ЯЁ][а-яё]{2,}[^а-яёА-ЯЁ]*?[,.]*([^а-яёА-ЯЁ \""!]+?)[^а-яёА-ЯЁ]*?$)"
                + @"|([^\s\""!]{2,}\s[А-ЯЁ]{2}$)"
                + @"|([^\sа-яёА-ЯЁ]+[А-ЯЁа-яё]{2,}$)"
                + @"|(^[А-ЯЁа-яё]{2,}[^А-ЯЁа-яё]{1,}$)"
                + @")"
            ,RegexOptions.Compiled);
        /// <summary>
        /// Cleanup pattern for noise such as age and number ranges, weights, a year after "с", a
        /// trailing percent mark, the word "дети", event and dance terms, and bracketed text;
        /// Replace deletes every match.
        /// </summary>
        private static readonly Regex _rxIOInTheEnd = new Regex("("
                + @"((^)((?(3)((?<=10-11)|(?<=5-6)|(?<=7-8))|([0-9]+(-[0-9]+)?))(([^0-9]+[0-9]+)*[^0-9]*)|((?<=10-11)[0-9]+).*|(?<=5-6)[0-9]+.*|(?<=7-8)[0-9]+.*)$)"
                + @"|((^|[\s]|[-])*дети($|[\s.,!""]))"
                + @"|(^[0-9(]*$))|(^[0-9+-.""'\s]+$)"
                + @"|((^([0-9]+)[0-9+-/лет\s()кг лвдошкл]*)|((.*?((дети+[!,]*\s|[.,!])+$)))|((.*[ ]кг)+$)|(.*с [0-9]{4}.*))|[\S]{1}%$"
                + @"|((хореография)|(хор\.?)|(танцы)|(Спорттанцы)|(фитнестанцы)|(фитнес)|(цдо)|(конкурс)|(чемпионат)|(Соревнования)|(Область)|(гран-при)|(гран при)|(Первенство)|(открытый)|(инд.упр.)|(попроь)|(подушка)|(Техно[- ]Яр)|(\""БонТон\"")|(ночи)|(Танцев)|(Комплекс)|(Рождество)|(^cdc))"
                + @"|(^[0-9()]+.*)$"
                + @"|(^(МБУ)|(\[.+\])|(\(.+\)))$"
            ,RegexOptions.Compiled);
        /// <summary>
        /// Cleanup pattern for leading noise: club, school and group words, numbers, stray symbols
        /// and an opening parenthesis, up to the next space or bracket.
        /// </summary>
        private static readonly Regex _rxIOInTheBegin = new Regex(@"("
            + @"((^[ (]*)(клуб|КЛУБА|школы|колледжа|(дополнительного(\sобразования)?)|(физической\sкультуры)|детско-юношеской|взрослые|[0-9]+|групп(а)?|[^а-яА-ЯёЁ\s]+?|-)*(\s|[(]))"
            + @"|((^[ ()]*)[0-9]+)|(?=^[(])"
            + @")"
            ,RegexOptions.Compiled);
        /// <summary>
        /// Deletes a punctuation mark or slash with the Cyrillic word right after it and an
        /// optional closing mark, plus trailing spaces; "Петров (тренер)" becomes "Петров " because
        /// that space is not at the end of the original text.
        /// </summary>
        private static readonly Regex _rxFix = new Regex("([-.(,!\"\"/][ ]*[а-яА-ЯёЁ]+[,);!\\\"\\\"]?)|([ ]*$)"
            , RegexOptions.Compiled);


        /// <summary>
        /// Surname without the dot the preprocessing put after it, and the initials joined by dots,
        /// e.g. "Иванов." "И" "" "П" gives "Иванов" "И.П"; the postprocessing drops a part that
        /// ends in a dot.
        /// </summary>
        private static FIOInfo _CreateFIOInfo(string f, string i, string o, string extra)
        {
            return new FIOInfo
            {
                F = f.TrimEnd('.', ','),
                IO = string.Join(".", new[] { i, o, extra }.Select(s => (s ?? "").TrimEnd('.', ',')).Where(s => s.Length > 0))
            };
        }

        /// <summary>
        /// Throws ArgumentNullException on null and returns an empty list when nothing survives
        /// cleanup.
        /// </summary>
        internal static List<string> Parse(string input)
        {
            if (input == null)
                throw new ArgumentNullException();

            //Предобработка
            input = _rxFix.Replace(input, "");
            // Each word gets a trailing dot, e.g. "Иванов И П" becomes "Иванов. И П".
            input = _rxWord.Replace(input, "$0.");

            //Выборка
            var fioInfos = new List<FIOInfo>();
            MatchCollection matches1 = _rxFam.Matches(input);
            // At least one multi-character word selects the word-based patterns; otherwise only
            // the _rxIO and _rxIOCase1 patterns are tried.
            if (matches1.Count > 0)
            {
                var fam = new List<string>();
                foreach (Match match in matches1)
                    fam.Add(match.Value);

                // _rxShort is tried only when _rxFI finds no match at all in the text.
                MatchCollection matches2 = _rxFI.Matches(input);
                if (matches2.Count > 0)
                {
                    int index = 0;
                    foreach (Match match in matches2)
                    {
                        FIOInfo info = _CreateFIOInfo(match.Groups[1].Value, match.Groups[2].Value,
                            match.Groups[3].Value, match.Groups[4].Value);
                        if (!info.IsNull())
                            fioInfos.Add(info);
                        // index only moves forward: it skips words starting at or before this
                        // match, then every later word is added as an F-only entry, so after the
                        // first match index is at the end and later matches add no more words.
                        for (; index < matches1.Count; index++)
                            if (matches1[index].Index > match.Index)
                                break;
                        for (; index < matches1.Count; index++)
                            fioInfos.Add(new FIOInfo { F = matches1[index].Value });
                    }
                }
                else
                {
                    // For "Иванов. И П" _rxFI fails for lack of punctuation, and _rxShort gives
                    // "Иванов.", "И" and "П", so the entry becomes "Иванов" with IO "И.П".
                    matches2 = _rxShort.Matches(input);
                    if (matches2.Count > 0)
                    {
                        int index = 0;
                        foreach (Match match in matches2)
                        {
                            FIOInfo info = _CreateFIOInfo(match.Groups[1].Value, match.Groups[2].Value,
                                match.Groups[3].Value, match.Groups[4].Value);
                            if (!info.IsNull())
                                fioInfos.Add(info);
                            for (; index < matches1.Count; index++)
                                if (matches1[index].Index > match.Index)
                                    break;
                            for (; index < matches1.Count; index++)
                                fioInfos.Add(new FIOInfo { F = matches1[index].Value });
                        }
                    }
                    else
                    {
                        // No name pattern matched, so each listed word becomes an F-only entry.
                        foreach (var match in fam)
                            fioInfos.Add(new FIOInfo { F = match });
                    }
                }
            }
            else
            {
                MatchCollection matches2 = _rxIO.Matches(input);
                if (matches2.Count > 0)
                {
                    foreach (Match match in matches2)
                    {
                        FIOInfo info = _CreateFIOInfo(match.Groups[3].Value, match.Groups[5].Value,
                            match.Groups[7].Value, null);
                        if (!info.IsNull())
                            fioInfos.Add(info);
                    }
                }
                else
                {
                    foreach (Match match in _rxIOCase1.Matches(input))
                    {
                        // The first group longer than one character wins: group 3 is the leading
                        // capitalised word of the first layout, 8 and 9 belong to the third
                        // layout, 10 to 12 are the whole fourth to sixth layouts; 10 and 11 go to
                        // IO, the rest to F.
                        if (match.Groups.Count > 3 && match.Groups[3].Value.Length > 1)
                            fioInfos.Add(new FIOInfo { F = match.Groups[3].Value });
                        else if (match.Groups.Count > 8 && match.Groups[8].Value.Length > 1)
                            fioInfos.Add(new FIOInfo { F = match.Groups[8].Value });
                        else if (match.Groups.Count > 9 && match.Groups[9].Value.Length > 1)
                            fioInfos.Add(new FIOInfo { F = match.Groups[9].Value });
                        else if (match.Groups.Count > 10 && match.Groups[10].Value.Length > 1)
                            fioInfos.Add(new FIOInfo { IO = match.Groups[10].Value });
                        else if (match.Groups.Count > 11 && match.Groups[11].Value.Length > 1)
                            fioInfos.Add(new FIOInfo { IO = match.Groups[11].Value });
                        else if (match.Groups.Count > 12 && match.Groups[12].Value.Length > 1)
                            fioInfos.Add(new FIOInfo { F = match.Groups[12].Value });
                    }
                }
            }
            //Постобработка
            return fioInfos.Select(i =>
                {
                    // The end pattern runs before the begin pattern on both parts, and each
                    // deletes all of its matches, not only one at the edge.
                    i.F = _rxIOInTheEnd.Replace(i.F, "");
                    i.F = _rxIOInTheBegin.Replace(i.F, "");
                    i.IO = _rxIOInTheEnd.Replace(i.IO, "");
                    i.IO = _rxIOInTheBegin.Replace(i.IO, "");
                    // TrimEnd removes the space left by an empty IO; an entry with only IO keeps
                    // its leading space, and only fully empty text is dropped.
                    return i.ToString().TrimEnd();
                })
                .Where(text => text.Length > 0)
                .ToList();
        }
    }
}
