/*
 * Binds one named attribute to a row of the database's attribute table, inserting that row on
 * construction when no row has the name. It then reads, writes and deletes that attribute's value
 * for one owner in the table named at construction. Every value operation reuses the single select
 * command, replacing its text and parameters each time, so calls on one instance must not overlap,
 * and the owner starts at 0 until SetOwner is called. Each database step runs inside
 * ExecuteUtils.Loop with a label naming the call, and its SQL is written to the debug output
 * through SqlProbe. The extension class below copies the first row of a query into a transfer
 * object's fields by column name.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;

namespace GaldeDex.Data
{
    /// <summary>
    /// Атрибут базы данных
    /// </summary>
    [DebuggerDisplay("Name={AttrName}, Id={AttrId}, TableName={AttrTable}")]
    class DBAttribute : IDisposable
    {
        // ссылка на базу данных
        SQLiteDB _db;
        // коменды SQL
        string _tableName;
        /// <summary>
        /// The table name has two roles: values are stored in main.&lt;table name&gt;, and the same
        /// text is used as a column name of the attribute table in the update command.
        /// </summary>
        string _attributeName;
        SQLiteCommand _selectCommand;
        SQLiteCommand _updateCommand;
        SQLiteCommand _insertCommand;
        SQLiteCommand _deleteCommand;
        /// <summary>
        /// Owner id used by every value query; it stays 0 until SetOwner is called.
        /// </summary>
        long _owner;
        /// <summary>
        /// Id of the attribute-table row whose attr_name equals the attribute name, found or
        /// created by Initialize.
        /// </summary>
        long _attrId;
        string _attrTable;

        internal DBAttribute(SQLiteDB db, string tableName, string attributeName)
        {
            _db = db;
            _tableName = tableName;
            _attributeName = attributeName;

            // The lookup and insertion run here, so constructing an instance can write to the
            // database.
            Initialize();
        }

        internal long AttrId => _attrId;

        internal string AttrName => _attributeName;

        internal string AttrTable => _attrTable;

        public void Dispose()
        {
            _db = null;
            _selectCommand?.Dispose();
            _updateCommand?.Dispose();
            _insertCommand?.Dispose();
            _deleteCommand?.Dispose();
        }

        private void Initialize()
        {
            _owner = 0;
            // открытие таблицы прав
            var memberTable = _db.CreateAttrTable(_tableName);
            // Kept only to be exposed through AttrTable.
            _attrTable = memberTable;
            // открытие таблицы атрибутов
            var attrTable = _db.CreateDataTable();
            _selectCommand = _db.CreateCommand();

            ExecuteUtils.Loop(() =>
            {
                // The lookup goes to the table named by the database object, not to the value
                // table, and matches on the attribute name.
                _selectCommand.CommandText = "SELECT id FROM " + _db.TableName + " WHERE attr_name = @attr_name";
                _selectCommand.Parameters.Clear();
                _selectCommand.Parameters.Add(new SQLiteParameter("@attr_name", DbType.AnsiString) { Value = _attributeName });
                var foundId = _selectCommand.ExecuteScalar();

                // The insert command comes from the select command's connection, so
                // LastInsertRowId read after it reports this insert.
                _insertCommand = _selectCommand.Connection.CreateCommand();

                // добавление нового атрибута
                _insertCommand.CommandText = "INSERT INTO " + _db.TableName + " (attr_name) VALUES (@attr_name)";
                _insertCommand.Parameters.Add(new SQLiteParameter("@attr_name", DbType.AnsiString) { Value = _attributeName });

                // ExecuteScalar gives null when no row matches and DBNull when the id column holds
                // NULL; both cases create the row.
                if (foundId == null || foundId == DBNull.Value)
                {
                    var log = new SqlProbe.Log("-- attr=" + _attributeName + " not found");
                    log.SqlProbeExplain(_selectCommand);
                    log.SqlProbe(_insertCommand);
                    Debug.Print(log.ToString());

                    var result = _insertCommand.ExecuteNonQuery();

                    Debug.Assert(result == 1, $"Не удалось добавить атрибут {_attributeName}");

                    // LastInsertRowId belongs to the connection, so it is read right after the
                    // insert, before any other statement runs on that connection.
                    _attrId = _insertCommand.Connection.LastInsertRowId;
                }
                else
                {
                    // SQLite returns integers boxed as Int64, and Convert.ToInt64 also accepts
                    // other numeric boxes.
                    _attrId = Convert.ToInt64(foundId);
                }

                _updateCommand = _insertCommand.Connection.CreateCommand();

                // The update sets the column named after the table on this attribute's row; its
                // value parameter is added below without a value, to be filled before it is
                // executed.
                _updateCommand.CommandText = $"UPDATE {_db.TableName} SET {_tableName}=@{_tableName} WHERE attr_name=@attr_name";

                _updateCommand.Parameters.Add(new SQLiteParameter("@attr_name", DbType.AnsiString) { Value = _attributeName });
                _updateCommand.Parameters.Add(new SQLiteParameter("@"+_tableName, DbType.AnsiString));

                _deleteCommand = _updateCommand.Connection.CreateCommand();

                _deleteCommand.CommandText = $"DELETE FROM {_db.TableName} WHERE id = @id";

                // The id is bound once here, so this command always targets the row found or
                // created above.
                _deleteCommand.Parameters.Add(new SQLiteParameter("@id", DbType.Int64) { Value = _attrId });

                var probeLog = new SqlProbe.Log();
                probeLog.SqlProbe(_updateCommand);
                probeLog.SqlProbe(_deleteCommand);
                Debug.Print(probeLog.ToString());

            }, $"{(nameof(_selectCommand))}.{nameof(SQLiteCommand.ExecuteScalar)}()");
        }

        /// <summary>
        /// The owner scopes GetValue, SetValue and Delete; changing it between calls reuses the
        /// same attribute for several owners.
        /// </summary>
        internal void SetOwner(long owner)
        {
            _owner = owner;
        }

        internal object GetValue()
        {
            var tbl = $"main.{_tableName}";
            return ExecuteUtils.Loop(() =>
            {

                _selectCommand.CommandText = $@"
SELECT attr_value Value FROM {tbl}
WHERE owner = @owner AND lookup_id = @lookup_id";

                _selectCommand.Parameters.Clear();
                _selectCommand.Parameters.Add(new SQLiteParameter("@owner", DbType.Int64) { Value = _owner });
                _selectCommand.Parameters.Add(new SQLiteParameter("@lookup_id", DbType.Int64) { Value = _attrId });

                var log = new SqlProbe.Log();
                log.SqlProbe(_selectCommand);
                Debug.Print(log.ToString());
                // Returns null when the owner has no row for this attribute, DBNull when the
                // stored value is NULL, and the stored value otherwise.
                return _selectCommand.ExecuteScalar();
            }, $"{(nameof(_selectCommand))}.{nameof(SQLiteCommand.ExecuteScalar)}()");
        }

        internal bool SetValue(object value)
        {
            var tbl = $"main.{_tableName}";

            return ExecuteUtils.Loop(() =>
            {

                _selectCommand.CommandText = $"SELECT lookup_id Id FROM {tbl} WHERE owner = @owner AND lookup_id = @lookup_id";

                _selectCommand.Parameters.Clear();
                _selectCommand.Parameters.Add(new SQLiteParameter("@owner", DbType.Int64) { Value = _owner });
                _selectCommand.Parameters.Add(new SQLiteParameter("@lookup_id", DbType.Int64) { Value = _attrId });


                var log = new SqlProbe.Log();
                log.SqlProbeExplain(_selectCommand);
                Debug.Print(log.ToString());

                // Any returned value, including DBNull, counts as an existing row; only a missing
                // row gives null.
                var exists = _selectCommand.ExecuteScalar() != null;
                // The command text is swapped, but the @owner and @lookup_id parameters added
                // above are kept because both statements use them.
                _selectCommand.CommandText = exists
                    ? $"UPDATE {tbl} SET attr_value = @attr_value WHERE owner = @owner AND lookup_id = @lookup_id"
                    : $"INSERT INTO {tbl} (owner, lookup_id, attr_value) VALUES (@owner, @lookup_id, @attr_value)";
                // A null argument becomes DBNull.Value, so the statement stores SQL NULL.
                _selectCommand.Parameters.Add(new SQLiteParameter("@attr_value") { Value = value ?? DBNull.Value });

                // True only when exactly one row was inserted or updated; for example, the first
                // call for owner 5 inserts and returns true, and a second call updates that same
                // row.
                return _selectCommand.ExecuteNonQuery() == 1;
            }, $"{(nameof(_selectCommand))}.{nameof(SQLiteCommand.ExecuteScalar)}()");

        }

        internal bool Delete()
        {
            var tbl = $"main.{_tableName}";

            return ExecuteUtils.Loop(() =>
            {

                _selectCommand.CommandText = $"DELETE FROM {tbl} WHERE owner = @owner AND lookup_id = @lookup_id";

                _selectCommand.Parameters.Clear();
                _selectCommand.Parameters.Add(new SQLiteParameter("@owner", DbType.Int64) { Value = _owner });
                _selectCommand.Parameters.Add(new SQLiteParameter("@lookup_id", DbType.Int64) { Value = _attrId });

                var log = new SqlProbe.Log();
                log.SqlProbeExplain(_selectCommand);
                Debug.Print(log.ToString());
                // The DELETE runs through ExecuteScalar; its result is not read, and the method
                // returns true whenever the statement completes.
                var result = _selectCommand.ExecuteScalar();
                return true;
            }, $"{(nameof(_selectCommand))}.{nameof(SQLiteCommand.ExecuteScalar)}()");
        }
    }

    internal static class IDataTransferObjectExtensions
    {
        /// <summary>
        /// Sets each property of values as the field of the same name.
        /// </summary>
        internal static void InvokeSetProperties(this IDataTransferObject sender, object values)
        {
            // Each public property of values, such as a member of an anonymous object, is passed
            // by name to the transfer object's SetFieldValue, so each name must be a field the
            // object accepts.
            foreach (var pi in values.GetType().GetProperties())
                sender.SetFieldValue(pi.Name, pi.GetValue(values));
        }

        internal static void SetValues(this IDataTransferObject sender, SQLiteCommand command)
        {
            if(command == null)throw new ArgumentNullException(nameof(command));
            // The command runs once, and each property is set from the column of the same name
            // in the first row.
            using (var reader = command.ExecuteReader())
            {
                // Only one Read is made, so any later rows are ignored.
                var hasRow = reader.Read();
                // With no row every getter yields null, so every field is set to null rather than
                // left unchanged.
                Func<string, object> get = name => hasRow ? reader[name] : null;
                // The "as string" casts turn a non-string column value, including DBNull, into
                // null; the other columns pass through as the reader gives them, so a NULL column
                // arrives as DBNull.
                sender.InvokeSetProperties(new
                {
                    FighterNo1 = get("FighterNo1") as string,
                    FighterNo2 = get("FighterNo2") as string,
                    Arbiters = get("Arbiters"),
                    TimerType = get("TimerType"),
                    FightTime = get("FightTime"),
                    FightTimeBreak = get("FightTimeBreak"),
                    LastWarning = get("LastWarning") as string,
                    WarningLevel = get("WarningLevel") as string,
                    ScorePoints1 = get("ScorePoints1"),
                    ScorePoints2 = get("ScorePoints2"),
                    AdditionalPoints1 = get("AdditionalPoints1"),
                    AdditionalPoints2 = get("AdditionalPoints2"),
                    IsAltStatusMode = get("IsAltStatusMode"),
                    TimerStatus = get("TimerStatus"),
                    FightStage = get("FightStage"),
                    FightDuration = get("FightDuration"),
                });
            }
        }
    }
}
