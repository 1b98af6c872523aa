/*
 * Produces one INSERT statement for the table of a SqlTableBuilder from column/value pairs,
 * pasting the values as given, so they must already be SQL literals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GaldeDex.Data
{
    internal sealed class SqlInsertBuilder
    {
        private SqlTableBuilder _tableBuilder;
        private List<KeyValuePair<string, string>> _rowDefs;

        internal SqlInsertBuilder(SqlTableBuilder tableBuilder,
            List<KeyValuePair<string, string>> rowDefs)
        {
            this._tableBuilder = tableBuilder;
            this._rowDefs = rowDefs;
        }

        internal string GetCommandText()
        {
            var sb = new StringBuilder();
            this.
                _rowDefs
                .GroupBy(pair => pair.Key)
                .ToList()
                .ForEach(group =>
                    {
                        // Any column named twice stops the build; grouping uses ordinal string
                        // comparison, so "Name" and "name" both pass.
                        if (group.Count() > 1)
                            throw new InvalidOperationException(
                                string.Format(
                                "SQL в строке на добавление строк в таблицу содержится более одного определения для одинакового поля '{0}'."
                                + Environment.NewLine + "SQL='{1}'"
                                ,group.Key
                                ,this._tableBuilder._tableName));
                    });
            // Pairs (Name, 'A') and (Age, 3) on table T give "INSERT INTO T
            // (Name,Age)VALUES('A',3);" followed by a newline.
            sb.AppendFormat(@"INSERT INTO {0} ({1})VALUES({2}){3};"
                ,this._tableBuilder._tableName
                ,string.Join(",", this._rowDefs.Select(p => p.Key))
                ,string.Join(",", this._rowDefs.Select(p => p.Value))
                ,Environment.NewLine);
            return sb.ToString();
        }
    }
}
