/*
 * Registers a SQLite collation named UTF8CI that orders two strings case-insensitively under the
 * current culture.
 */
using System;
using System.Data.SQLite;


namespace GaldeDex.Data.Functions
{
    [SQLiteFunction(FuncType = FunctionType.Collation, Name = "UTF8CI")]
    public class SQLiteCaseInsensitiveCollation : SQLiteFunction
    {
        public override int Compare(string param1, string param2)
        {
            return String.Compare(param1, param2, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
