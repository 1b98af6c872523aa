using System.Data.SQLite;
using System.Text;

namespace GaldeDex.Data
{
    /// <summary>
    /// Debug text of the commands DBAttribute runs, with their parameter values.
    /// </summary>
    static class SqlProbe
    {
        internal class Log
        {
            readonly StringBuilder _text = new StringBuilder();

            internal Log()
            {
            }

            internal Log(string header)
            {
                _text.AppendLine(header);
            }

            internal void SqlProbe(SQLiteCommand command)
            {
                _text.AppendLine(command.CommandText.Trim() + ";");
                foreach (SQLiteParameter parameter in command.Parameters)
                    _text.AppendLine($"--   {parameter.ParameterName} = {parameter.Value}");
            }

            /// <summary>
            /// The command as SQLite's query plan statement, to be run by hand.
            /// </summary>
            internal void SqlProbeExplain(SQLiteCommand command)
            {
                _text.Append("EXPLAIN QUERY PLAN ");
                SqlProbe(command);
            }

            public override string ToString()
            {
                return _text.ToString();
            }
        }
    }
}
