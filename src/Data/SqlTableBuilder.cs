/*
 * Generates SQLite text for one table from ordered name/definition pairs: a CREATE TABLE IF NOT
 * EXISTS statement, an index for each text-like column that is not a primary key, and a SELECT 1
 * existence probe built from row values. Field names are matched case-insensitively under the
 * current culture, and SqlInsertBuilder reads the table name from here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GaldeDex.Data
{
    internal sealed class SqlTableBuilder
    {
        internal string _tableName;
        internal IEnumerable<KeyValuePair<string, string>> _fieldsDefs;

        internal SqlTableBuilder(string tableName,
            IEnumerable<KeyValuePair<string, string>> fieldsDefs)
        {
            this._tableName = tableName;
            this._fieldsDefs = fieldsDefs;
        }

        internal string GetCommandText()
        {
            var sb = new StringBuilder();
            // Pairs (Id, INTEGER PRIMARY KEY) and (Name, TEXT COLLATE UTF8CI) on table T give
            // "CREATE TABLE IF NOT EXISTS T(Id INTEGER PRIMARY KEY,Name TEXT COLLATE UTF8CI);",
            // then a line with "CREATE INDEX IF NOT EXISTS evdavo_T_Name ON T(Name);".
            sb.AppendFormat(@"CREATE TABLE IF NOT EXISTS {0}({1});", this._tableName
                ,string.Join(",", this._fieldsDefs.Select(keyValue => string.Format("{0} {1}", keyValue.Key, keyValue.Value))));
            this._fieldsDefs.ToList().ForEach(keyValue =>
                {
                    if (this.IsPrimaryKey(keyValue.Key) || !this.IsQuoted(keyValue.Key))
                        return;
                    sb.AppendLine();
                    sb.AppendFormat(@"CREATE INDEX IF NOT EXISTS evdavo_{0}_{1} ON {0}({1});", this._tableName, keyValue.Key);
                });
            return sb.ToString();
        }

        internal bool IsPrimaryKey(string fieldName)
        {
            // For a name not in _fieldsDefs FirstOrDefault returns a default pair whose null Value
            // makes ToUpper throw; the callers here pass only names from _fieldsDefs or names
            // already found with Contains.
            return this
                ._fieldsDefs.FirstOrDefault(pair => pair.Key.Equals(fieldName
                    ,StringComparison.CurrentCultureIgnoreCase))
                .Value.ToUpper().Contains("PRIMARY KEY");
        }

        internal bool IsQuoted(string fieldName)
        {
            var pair = this._fieldsDefs.FirstOrDefault(p => p.Key.Equals(fieldName
                ,StringComparison.CurrentCultureIgnoreCase));
            // Substring tests on the upper-cased definition, so "VARCHAR(20)" matches through
            // "CHAR", and an unknown field returns false.
            return pair.Key != null
                && (pair.Value.ToUpper().Contains("COLLATE UTF8CI")
                || pair.Value.ToUpper().Contains("TEXT")
                || pair.Value.ToUpper().Contains("CHAR")
                || pair.Value.ToUpper().Contains("DATETIME"));
        }

        internal string GetSelectText(List<KeyValuePair<string, string>> rowDefs)
        {
            // Joins key=value conditions with AND, skipping pairs for unknown columns and primary
            // keys, with values pasted as given; Id=1, Name='A' and Extra=2 on table T give
            // "SELECT 1 FROM T WHERE Name='A'".
            return string.Format(@"SELECT 1 FROM {0} WHERE {1}"
                ,this._tableName
                ,string.Join(" AND "
                    ,rowDefs
                        .Where(pair =>
                            this.
                                _fieldsDefs
                                .Select(p => p.Key)
                                .Contains(pair.Key
                                    ,StringComparer.CurrentCultureIgnoreCase)
                            && !this.IsPrimaryKey(pair.Key))
                        .Select(pair => string.Format("{0}={1}"
                            ,pair.Key
                            ,pair.Value))));
        }
    }
}
