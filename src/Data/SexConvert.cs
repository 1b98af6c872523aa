/*
 * Maps a Cyrillic sex letter, М or Ж, to the ids M or F; any other input, null included, gives MF.
 */
namespace GaldeDex.Data {
    class SexConvert {
        internal const string Man = "M";
        internal const string Woman = "F";
        internal const string Default = "MF";

        internal static string ToId(string value) {
            switch(value) {
            case "М": return SexConvert.Man;
            case "Ж": return SexConvert.Woman;
            default:
                return SexConvert.Default;
            }
        }
    }
}
