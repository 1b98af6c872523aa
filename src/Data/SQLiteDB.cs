/*
 * Wraps one SQLite connection to a competition database, and builds, binds and runs its commands.
 * The connection is often closed between calls. Select fills results through a data adapter.
 * QuietOpen and QuietClose open the connection for one call and then put it back. ExecuteNonQuery
 * closes it after each statement unless a transaction is open. Transactions are counted in
 * _inTransaction and listed in _transactions, so the connection stays open until the last one
 * ends. RefreshMetadata caches the attribute descriptions of _INFO_ATTRIBUTE, and
 * CreateDBAttribute and the attribute load and save methods read that cache. Typed models are read
 * and written through the [DataField] attributes of their properties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using GaldeDex.Data.Functions;
using GaldeDex.DataObjects.Model;
using GaldeDex.Model;
using VgrSoft.Logging;

namespace GaldeDex.Data
{
    /// <summary>
    /// Предоставляет инструменты и методы для работы с базами данных SQLite.
    /// </summary>
    public class SQLiteDB : IDisposable
    {
        #region Константы

        /// <summary>
        /// CheckVersion stamps a database with this version when it finds no Db table, so every
        /// update step above it then runs.
        /// </summary>
        internal const string Version = "1.2";

        /// <summary>
        /// Lives in a GaldeDex folder under the user's temp path; the parameterless constructor
        /// connects to it.
        /// </summary>
        internal static readonly string DataBaseFile = Path.Combine(Path.GetTempPath(), "GaldeDex", "GaldeDex.db");

        #endregion

        #region Внутренние классы

        /// <summary>
        /// One attribute as RefreshMetadata reads it from _INFO_ATTRIBUTE; rows with the same table
        /// and name are merged into one instance.
        /// </summary>
        internal class MetadataInfo
        {
            internal long AttrId;
            internal string AttrName;
            internal string AttrType;
            /// <summary>
            /// Looked up from AttrType in _metadataTypesDbTypes; an unknown type stops
            /// RefreshMetadata.
            /// </summary>
            internal DbType AttrDbType;
            internal string AttrDesc;
            internal string AttrTable;
            /// <summary>
            /// The raw attr_dft_value cell, which is DBNull when that column is NULL.
            /// </summary>
            internal object AttrDefaultValue;
            /// <summary>
            /// The table the attribute is inherited from; null when the attribute belongs to
            /// AttrTable itself.
            /// </summary>
            internal string OwnerTable;
        }

        #endregion

        #region Конструкторы

        /// <summary>
        /// Registers the collation once per process so queries below can use COLLATE UTF8CI on any
        /// connection.
        /// </summary>
        static SQLiteDB()
        {
            SQLiteFunction.RegisterFunction(typeof(SQLiteCaseInsensitiveCollation));
        }

        /// <summary>
        /// The working database of the open document, where DocumentFileModel extracts it.
        /// </summary>
        internal SQLiteDB() : this(new SQLiteConnectionStringBuilder { DataSource = DataBaseFile }.ConnectionString)
        {
        }

        /// <summary>
        /// A database file that does not exist yet is a new competition: it is made with the
        /// schema script.
        /// </summary>
        internal SQLiteDB(string connectionString)
        {
            // The connection is only created here; it opens when a call needs it.
            this._conn = new SQLiteConnection(connectionString);
            var file = new SQLiteConnectionStringBuilder(connectionString).DataSource;
            // Only a missing file gets the schema; an existing file is used as it is.
            if(File.Exists(file) == false) {
                // GetFullPath comes first, so a bare file name still yields a directory to create.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
                // Opening the connection creates the file. ExecuteNonQuery below needs it open,
                // and closes it again because no transaction is running.
                this.CheckConnectionState();
                // The whole script is one command text, so it may hold many statements.
                using(var stream = typeof(SQLiteDB).Assembly.GetManifestResourceStream("GaldeDex.Data.Schema.sql"))
                using(var reader = new StreamReader(stream))
                    this.ExecuteNonQuery(reader.ReadToEnd());
            }
        }

        #endregion

        #region Поля

        /// <summary>
        /// Shared by every command this instance makes; OpenConnection gives a second instance its
        /// own connection.
        /// </summary>
        private readonly SQLiteConnection _conn;
        /// <summary>
        /// Counts the statements run, for the debug output only.
        /// </summary>
        private int _executedQueries;
        /// <summary>
        /// Number of transactions begun and not yet ended; while above zero, ExecuteNonQuery and
        /// QuietClose leave the connection open.
        /// </summary>
        private int _inTransaction;
        /// <summary>
        /// Kept in the order begun, so the last entry is the innermost; EndTransaction removes each
        /// entry once.
        /// </summary>
        private readonly List<SQLiteDBTransaction> _transactions = new List<SQLiteDBTransaction>();

        /// <summary>
        /// Maps a table name to its tbl_id from _INFO_TABLE, filled by RefreshTables; names match
        /// case-insensitively.
        /// </summary>
        private readonly Dictionary<string, long> _tableIDs = new Dictionary<string, long>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// Maps a table name, then an attribute name, to its MetadataInfo; filled by
        /// RefreshMetadata, and both levels ignore case.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, MetadataInfo>> _tablesMetadata = new Dictionary<string, Dictionary<string, MetadataInfo>>(StringComparer.InvariantCultureIgnoreCase);

        private readonly Dictionary<string, string> _metadataTypesTables = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase) {
            {"INTEGER", "INT64"},
            {"REAL", "DOUBLE"},
            {"TEXT", "STRING"},
            {"DATE", "DATE"},
        };

        /// <summary>
        /// Maps attr_type to DbType for RefreshMetadata and CreateParameter. Keys ignore case, so
        /// 'text' and 'TEXT' give the same type; a type not listed here throws in those methods.
        /// </summary>
        private readonly Dictionary<string, DbType> _metadataTypesDbTypes = new Dictionary<string, DbType>(StringComparer.InvariantCultureIgnoreCase) {
            {"INTEGER", DbType.Int64},
            {"REAL", DbType.Double},
            {"TEXT", DbType.String},
            {"DATE", DbType.Date},
            {"DATETIME", DbType.DateTime}
        };

        private readonly Dictionary<DbType, object> _metadataTypesDefaultValues = new Dictionary<DbType, object>() {
            { DbType.Int64, 0L },
            { DbType.Double, 0.0 },
            { DbType.String, "" },
            { DbType.Date, DateTimeExtensions.UnixTime },
            { DbType.DateTime,  DateTimeExtensions.UnixTime }
        };

        #endregion

        #region Свойства

        internal SQLiteConnection Connection {
            get { return this._conn; }
        }
        /// <summary>
        /// Only ConnectionState.Open counts; a broken or closed connection does not.
        /// </summary>
        internal bool IsOpened {
            get { return this.Connection.State == ConnectionState.Open; }
        }

        /// <summary>
        /// Hands out the live cache, not a copy, so callers see what RefreshTables does later.
        /// </summary>
        internal Dictionary<string, long> TableIDs {
            get { return this._tableIDs; }
        }

        internal Dictionary<string, Dictionary<string, MetadataInfo>> TablesMetadata {
            get { return this._tablesMetadata; }
        }

        /// <summary>
        /// The table that names the attributes kept by DBAttribute, one row per attribute.
        /// </summary>
        internal string TableName {
            get { return "_ATTRIBUTE_NAME"; }
        }

        /// <summary>
        /// The ADO.NET provider of the connection ("System.Data.SQLite").
        /// </summary>
        internal string ProviderName {
            get { return this._conn.GetType().Namespace; }
        }

        /// <summary>
        /// SQLite's last inserted rowid on this connection; read it before another insert runs on
        /// it.
        /// </summary>
        internal long LastInsertRowId {
            get { return this._conn.LastInsertRowId; }
        }

        /// <summary>
        /// True from the first OpenTransaction until the EndTransaction of the last one.
        /// </summary>
        internal bool InTransaction {
            get { return this._inTransaction > 0; }
        }

        #endregion

        #region Методы

        internal SQLiteDBTransaction BeginTransaction() {
            return new SQLiteDBTransaction(this);
        }

        /// <summary>
        /// Opens the connection for a transaction; SQLite nests a transaction begun inside another.
        /// </summary>
        internal SQLiteTransaction OpenTransaction(SQLiteDBTransaction transaction) {
            // BeginTransaction needs an open connection; it stays open until the count falls back
            // to zero.
            this.CheckConnectionState();
            var result = this._conn.BeginTransaction();
            // The transaction is listed and counted before returning, so every later statement
            // sees InTransaction and leaves the connection open.
            this._transactions.Add(transaction);
            this._inTransaction++;
            return result;
        }

        internal void CommitTransaction(SQLiteDBTransaction transaction) {
            transaction.Transaction.Commit();
            transaction.Dispose();
        }

        internal void RollbackTransaction(SQLiteDBTransaction transaction) {
            transaction.Transaction.Rollback();
            transaction.Dispose();
        }

        /// <summary>
        /// Runs once per transaction; an open one is rolled back. The connection closes with the
        /// last transaction.
        /// </summary>
        internal void EndTransaction(SQLiteDBTransaction transaction) {
            // A transaction already removed ends nothing, so a second call is harmless and the
            // count never drifts from the list.
            if(this._transactions.Remove(transaction) == false)
                return;
            transaction.Transaction.Dispose();
            // Only the end of the last open transaction closes the connection; with nested ones,
            // the outer transaction keeps it open.
            if(--this._inTransaction == 0)
                this.Connection.Close();
        }

        /// <summary>
        /// Commits the innermost open transaction.
        /// </summary>
        internal void CommitChanges() {
            this._transactions.LastOrDefault()?.Commit();
        }

        /// <summary>
        /// The roles of the user in this competition file.
        /// </summary>
        internal GaldeDex.Model.UserRoleModel UserRoles { get; } = new GaldeDex.Model.UserRoleModel();

        /// <summary>
        /// A second, opened connection to the same database, for a caller that disposes it.
        /// </summary>
        internal SQLiteDB OpenConnection() {
            // The constructor finds the file already there and runs no schema; the new instance
            // starts with empty caches and no transactions.
            var db = new SQLiteDB(this._conn.ConnectionString);
            // Opened here; because no transaction runs on it, the next ExecuteNonQuery on it
            // closes it again.
            db.CheckConnectionState();
            return db;
        }

        public void Dispose() {
            this._conn.Dispose();
        }

        /// <summary>
        /// Makes sure the value table of an attribute exists and has its column in TableName.
        /// </summary>
        internal string CreateAttrTable(string tableName) {
            // command.ExecuteNonQuery below does not go through this class, so the connection must
            // be open and is left open.
            this.CheckConnectionState();
            // Holds one value per owner and lookup_id pair. attr_value has no declared type, so
            // any SQLite value fits. The table name is pasted in brackets and must not contain a
            // ']'.
            using(var command = this.CreateCommand("CREATE TABLE IF NOT EXISTS [" + tableName + "] ([owner] INTEGER NOT NULL, [lookup_id] INTEGER NOT NULL, [attr_value], PRIMARY KEY ([owner], [lookup_id]))"))
                command.ExecuteNonQuery();
            if(this.Select("SELECT [name] FROM pragma_table_info(@table) WHERE [name] = @name", new SQLiteParameter("@table", this.TableName), new SQLiteParameter("@name", tableName)).Rows.Count == 0)
                using(var command = this.CreateCommand("ALTER TABLE [" + this.TableName + "] ADD COLUMN [" + tableName + "] TEXT"))
                    command.ExecuteNonQuery();
            return tableName;
        }

        internal DataTable CreateDataTable() {
            return new DataTable();
        }

        internal SQLiteDataAdapter CreateAdapter() {
            return new SQLiteDataAdapter();
        }

        internal SQLiteDataAdapter CreateAdapter(SQLiteCommand command) {
            return new SQLiteDataAdapter(command);
        }

        /// <summary>
        /// One command object serves as the select, insert, update and delete command, so changing
        /// its text changes all four.
        /// </summary>
        internal SQLiteDataAdapter CreateAdapterWithCommands() {
            var adapter = new SQLiteDataAdapter();
            var cmd = this.CreateCommand();
            adapter.DeleteCommand = adapter.InsertCommand =
            adapter.SelectCommand = adapter.UpdateCommand = cmd;
            return adapter;
        }

        internal SQLiteCommand CreateCommand() {
            var command = this._conn.CreateCommand();
            command.CommandTimeout = 0;
            return command;
        }

        internal SQLiteCommand CreateCommand(string sql, params SQLiteParameter[] parameters) {
            var cmd = this.CreateCommand();
            cmd.CommandText = sql;
            // Parameters are added only when given; a null array leaves the command with none.
            if(parameters != null && parameters.Length > 0)
                cmd.Parameters.AddRange(parameters);
            return cmd;
        }

        internal SQLiteCommand CreateCommandInsert(string tableName, IEnumerable<string> fields, params SQLiteParameter[] parameters) {
            var cmd = this.CreateCommand();
            // Example: table Team with fields name and num gives INSERT INTO `Team` ([name],
            // [num]) VALUES (@name, @num), so the given parameters must carry those names.
            cmd.CommandText =
                "INSERT INTO `" + tableName + "` ([" + string.Join("], [", fields.ToArray()) + "]) " +
                "VALUES (@" + string.Join(", @", fields.ToArray()) + ")";
            if(parameters != null)
                cmd.Parameters.AddRange(parameters);
            return cmd;
        }

        internal SQLiteCommand CreateCommandSelect(string tableName, IEnumerable<string> fields, string where, params SQLiteParameter[] parameters) {
            var cmd = this.CreateCommand();
            // where is raw SQL appended after WHERE; its values go in through the parameters.
            cmd.CommandText = "SELECT [" + string.Join("], [", fields.ToArray()) + "] FROM `" + tableName + "`";
            if(!string.IsNullOrWhiteSpace(where))
                cmd.CommandText += " WHERE " + where;
            if(parameters != null)
                cmd.Parameters.AddRange(parameters);
            return cmd;
        }

        internal SQLiteCommand CreateCommandUpdate(string tableName, IEnumerable<string> fields, string where, params SQLiteParameter[] parameters) {
            var cmd = this.CreateCommand();
            cmd.CommandText = "UPDATE `" + tableName + "` SET ";
            foreach(var field in fields)
                cmd.CommandText += "[" + field + "] = @" + field + (field == fields.Last() ? " " : ", ");
            if(!string.IsNullOrWhiteSpace(where))
                cmd.CommandText += "WHERE " + where;
            if(parameters != null)
                cmd.Parameters.AddRange(parameters);
            return cmd;
        }

        internal SQLiteCommand CreateCommandDelete(string tableName, string where, params SQLiteParameter[] parameters) {
            var cmd = this.CreateCommand();
            // Without a where clause, every row of the table is deleted.
            cmd.CommandText = "DELETE FROM `" + tableName + "` ";
            if(!string.IsNullOrWhiteSpace(where))
                cmd.CommandText += "WHERE " + where;
            if(parameters != null)
                cmd.Parameters.AddRange(parameters);
            return cmd;
        }

        internal DBAttribute CreateDBAttribute(string tableName, string attributeName) {
            Dictionary<string, MetadataInfo> metaData;
            MetadataInfo mi;
            // Both lookups ignore case; the DBAttribute gets the name as stored in the metadata,
            // not as the caller spelled it.
            return this._tablesMetadata.TryGetValue(tableName, out metaData) && metaData.TryGetValue(attributeName, out mi)
                ? new DBAttribute(this, tableName, mi.AttrName)
                : null;
        }

        /// <summary>
        /// The owner's values of the model's [DataField] attributes, each read through its
        /// DBAttribute; a value never written leaves the model's own.
        /// </summary>
        internal void LoadAttributes(string tableName, long owner, IDataTransferObject model) {
            this.ForEachAttribute(tableName, owner, model, (attribute, type) => {
                var value = attribute.GetValue();
                if(value != null)
                    model.SetFieldValue(attribute.AttrName, value == DBNull.Value ? null : type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
            });
        }

        internal void SaveAttributes(string tableName, long owner, IDataTransferObject model) {
            // Each value is passed on as the model returns it, null included, with no conversion
            // here.
            this.ForEachAttribute(tableName, owner, model, (attribute, type) => attribute.SetValue(model.GetFieldValue(attribute.AttrName)));
        }

        /// <summary>
        /// The owner's value of one attribute of the table; null when it has none or the metadata
        /// does not describe the attribute.
        /// </summary>
        internal object GetAttribute(string tableName, long owner, string attributeName) {
            object value = null;
            // The action runs only when the metadata holds the attribute; otherwise value stays
            // null.
            this.WithAttribute(tableName, owner, attributeName, attribute => value = attribute.GetValue());
            // DBNull from the value row is reported as null too, so a NULL value looks the same as
            // a missing one.
            return value == DBNull.Value ? null : value;
        }

        internal void SetAttribute(string tableName, long owner, string attributeName, object value) {
            this.WithAttribute(tableName, owner, attributeName, attribute => attribute.SetValue(value));
        }

        /// <summary>
        /// Each [DataField] of the model that the metadata describes in the table, as its
        /// DBAttribute for the owner, with the property's type. A null model has none.
        /// </summary>
        private void ForEachAttribute(string tableName, long owner, IDataTransferObject model, Action<DBAttribute, Type> action) {
            if(model == null)
                return;
            foreach(var f in DataFields(model.GetType()))
                this.WithAttribute(tableName, owner, f.Column, attribute => action(attribute, Nullable.GetUnderlyingType(f.Property.PropertyType) ?? f.Property.PropertyType));
        }

        /// <summary>
        /// The attribute of the table as its DBAttribute for the owner, when the metadata describes
        /// it; the connection stays open for it and is left as it was.
        /// </summary>
        private void WithAttribute(string tableName, long owner, string attributeName, Action<DBAttribute> action) {
            ConnectionState state;
            // Records whether the connection was open, so the finally block closes only what was
            // opened here.
            this.QuietOpen(out state);
            try {
                // Metadata is reloaded only for a table not yet cached; an attribute added to a
                // cached table is not seen until RefreshMetadata runs.
                if(this._tablesMetadata.ContainsKey(tableName) == false)
                    this.RefreshMetadata();
                using(var attribute = this.CreateDBAttribute(tableName, attributeName)) {
                    // Returning inside try still runs the finally block, so the connection is put
                    // back.
                    if(attribute == null)
                        return;
                    attribute.SetOwner(owner);
                    action(attribute);
                }
            }
            finally {
                this.QuietClose(state);
            }
        }

        internal SQLiteParameter CreateParameter(string fieldName, string fieldDef) {
            // Throws KeyNotFoundException for a type not in _metadataTypesDbTypes. The third
            // argument is the source column, so a data adapter fills the parameter from the column
            // of the same name.
            var type = this._metadataTypesDbTypes[fieldDef];
            return new SQLiteParameter(fieldName, type, fieldName);
        }

        internal int ExecuteNonQuery(SQLiteCommand command) {
            // The counter and the command text go to the debugger output only.
            this._executedQueries++;
            Debug.WriteLine(string.Format("Queries executed: {0}", this._executedQueries));
            Debug.WriteLine(command.CommandText);
            // The command needs an open connection; this method does not open it.
            try {
                return command.ExecuteNonQuery();
            }
            finally {
                // Runs after every statement, failed ones too: unless a transaction is running, a
                // caller that opened the connection finds it closed.
                if(this.InTransaction == false)
                    this.Connection.Close();
            }
        }

        internal int ExecuteNonQuery(string sql, params SQLiteParameter[] parameters) {
            using(var command = this.CreateCommand(sql, parameters))
                return this.ExecuteNonQuery(command);
        }

        internal int ExecuteReader(SQLiteCommand command, Action<SQLiteDataReader> read) {
            return this.ExecuteReader(command, read, CommandBehavior.Default);
        }

        internal int ExecuteReader(SQLiteCommand command, Action<SQLiteDataReader> read, CommandBehavior behavior) {
            this._executedQueries++;
            Debug.WriteLine(string.Format("Queries executed: {0}", this._executedQueries));
            Debug.WriteLine("Reader: " + command.CommandText);
            // Counts the rows read, with or without a callback; the reader is closed before the
            // count returns. The connection is neither opened nor closed here.
            int i = 0;
            using(var reader = command.ExecuteReader(behavior)) {
                if(read != null)
                    while(reader.Read()) {
                        read(reader);
                        i++;
                    }
                else
                    while(reader.Read())
                        i++;
            }
            return i;
        }

        internal int ExecuteReader(string sql, Action<SQLiteDataReader> read, params SQLiteParameter[] parameters) {
            return this.ExecuteReader(sql, read, CommandBehavior.Default, parameters);
        }

        internal int ExecuteReader(string sql, Action<SQLiteDataReader> read, CommandBehavior behavior, params SQLiteParameter[] parameters) {
            using(var command = this.CreateCommand(sql, parameters))
                return this.ExecuteReader(command, read, behavior);
        }

        internal object ExecuteScalar(SQLiteCommand command) {
            this._executedQueries++;
            Debug.WriteLine(string.Format("Queries executed: {0}", this._executedQueries));
            Debug.WriteLine("Scalar: " + command.CommandText);
            // ADO.NET gives null when there is no row and DBNull for a NULL value; the connection
            // is left as it is.
            return command.ExecuteScalar();
        }

        internal object ExecuteScalar(string sql, params SQLiteParameter[] parameters) {
            using(var command = this.CreateCommand(sql, parameters))
                return this.ExecuteScalar(command);
        }

        /// <summary>
        /// Binds values in order to the command's ? placeholders and runs it.
        /// </summary>
        internal int Insert(SQLiteCommand command, params object[] values) {
            ConnectionState state;
            // QuietOpen opens a closed connection for the statement; ExecuteNonQuery closes it
            // afterwards outside a transaction, so no QuietClose follows.
            this.QuietOpen(out state);
            Bind(command, values);
            return this.ExecuteNonQuery(command);
        }

        internal int Insert(string sql, params object[] values) {
            using(var command = this.CreateCommand(sql))
                return this.Insert(command, values);
        }

        internal int Query(string sql, params object[] values) {
            // Any statement runs this way, not only INSERT; the result is the number of rows
            // affected.
            return this.Insert(sql, values);
        }

        /// <summary>
        /// Null when the query gives no row.
        /// </summary>
        internal object SelectScalar(string sql, params object[] values) {
            ConnectionState state;
            // Opened and restored around the call, since ExecuteScalar neither opens nor closes
            // the connection.
            this.QuietOpen(out state);
            try {
                using(var command = Bind(this.CreateCommand(sql), values))
                    return this.ExecuteScalar(command);
            }
            finally {
                this.QuietClose(state);
            }
        }

        /// <summary>
        /// The first row, or null when there is none.
        /// </summary>
        internal DataRow SelectRow(string sql, params object[] values) {
            var table = this.Select(sql, values);
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }

        internal long SelectInsertedRowId() {
            return this.LastInsertRowId;
        }

        /// <summary>
        /// A random 64-bit key for rows whose id is not given by SQLite.
        /// </summary>
        internal long NewGuid() {
            // The first 8 of the GUID's 16 bytes read as an Int64; the key can be negative and is
            // not checked against existing rows.
            return BitConverter.ToInt64(Guid.NewGuid().ToByteArray(), 0);
        }

        /// <summary>
        /// The values go in order to the ? placeholders, or to the named ones (@name) in the order
        /// they first appear; values beyond the placeholders are left out.
        /// </summary>
        private static SQLiteCommand Bind(SQLiteCommand command, object[] values) {
            // Clearing first lets the same command be bound again with new values.
            command.Parameters.Clear();
            // Collects the @, : or $ names in order of first appearance, each name once. Example:
            // 'a = @x OR b = @x AND c = :y' gives @x and :y, so the values 1, 2 bind @x = 1 and :y
            // = 2.
            var names = Regex.Matches(command.CommandText, @"[@:$]\w+").Cast<Match>().Select(m => m.Value).Distinct().ToList();
            for(int i = 0; i < values.Length; i++)
                command.Parameters.Add(new SQLiteParameter { ParameterName = i < names.Count ? names[i] : null, Value = values[i] ?? DBNull.Value });
            return command;
        }

        internal DataTable Select(string sql, params object[] values) {
            using(var command = Bind(this.CreateCommand(sql), values))
                return this.Select(command);
        }

        /// <summary>
        /// The rows of the command with the values bound, to be read one by one.
        /// </summary>
        internal DataTableReader Select(SQLiteCommand command, params object[] values) {
            // The whole result is filled into a DataTable first, so the reader works without the
            // connection.
            return this.Select(Bind(command, values)).CreateDataReader();
        }

        internal void Fill(SQLiteDataAdapter adapter, DataTable table) {
            this._executedQueries++;
            Debug.WriteLine(string.Format("Queries executed: {0}", this._executedQueries));
            Debug.WriteLine("Filling: " + adapter.SelectCommand.CommandText);
            // Fill opens a closed connection and closes it again, so Select needs no open
            // connection; a connection that was already open stays open.
            adapter.Fill(table);
        }

        internal bool IsTableExist(string tableName) {
            bool isExist = false;
            // COUNT(*) always yields one row, so the callback runs once. The name is compared with
            // SQLite's default case-sensitive collation. The connection must already be open.
            this.ExecuteReader("SELECT COUNT(*) FROM [sqlite_master] WHERE [name] = @name AND [type] = 'table' LIMIT 1",
                (reader) => isExist = reader.GetInt32(0) == 1,
                CommandBehavior.SingleRow,
                new[] { new SQLiteParameter("@name", DbType.String) { Value = tableName } });
            return isExist;
        }

        internal void QuietClose(ConnectionState originalState) {
            // Closes the connection only if it was closed before QuietOpen, and never during a
            // transaction.
            if(originalState == ConnectionState.Closed && this.InTransaction == false)
                this.Connection.Close();
        }

        internal void QuietOpen(out ConnectionState originalState) {
            // Taken before CheckConnectionState, which may open or reopen the connection.
            originalState = this.Connection.State;
            this.CheckConnectionState();
        }

        internal void RefreshTables() {
            // Cleared first, so a table gone from _INFO_TABLE also disappears from the map.
            this._tableIDs.Clear();

            var tables = this.Select("SELECT [tbl_id], [tbl_name] FROM [_INFO_TABLE]");
            foreach(DataRow dr in tables.Rows) {
                string name = (string)dr["tbl_name"];
                // Rows without tbl_id are skipped; a name listed twice with an id makes Add throw.
                if(dr.IsNull("tbl_id") == false) {
                    long id = (long)dr["tbl_id"];
                    this._tableIDs.Add(name, id);
                    Debug.WriteLine(string.Format("AddTable: {0}, {1}", id, name));
                }
            }
        }

        internal void RefreshMetadata() {
            // A database without _INFO_TABLE keeps the old cache rather than an emptied one.
            if(this.IsTableExist("_INFO_TABLE") == false)
                return;

            this._tablesMetadata.Clear();

            // Sorted by table and then name through the UTF8CI collation registered in the static
            // constructor.
            var attributes = this.Select("SELECT a.* FROM [_INFO_ATTRIBUTE] a ORDER BY [attr_table] COLLATE UTF8CI, [attr_name] COLLATE UTF8CI");
            foreach(DataRow dr in attributes.Rows) {
                string table = (string)dr["attr_table"];
                string name = (string)dr["attr_name"];
                MetadataInfo mi;
                // The owner is the attr_owner of the first row for this table and name whose
                // attr_flags is even. Quotes are doubled so names containing ' still match in
                // DataTable.Select.
                string owner = attributes.Select("attr_flags % 2 = 0 AND attr_table = '" + table.Replace("'", "''") + "' AND attr_name = '" + name.Replace("'", "''") + "'").First()["attr_owner"] as string;
                // Rows with the same table and name, compared without case, share one
                // MetadataInfo.
                if(this._tablesMetadata.ContainsKey(table) == false)
                    this._tablesMetadata.Add(table, new Dictionary<string, MetadataInfo>(StringComparer.InvariantCultureIgnoreCase));
                if(this._tablesMetadata[table].ContainsKey(name) == false) {
                    mi = new MetadataInfo();
                    this._tablesMetadata[table].Add(name, mi);
                } else
                    mi = this._tablesMetadata[table][name];
                // A row with attr_id fills the full description; the owner is kept only when it is
                // another table.
                if(dr.IsNull("attr_id") == false) {
                    mi.AttrId = (long)dr["attr_id"];
                    mi.AttrName = name;
                    mi.AttrType = (string)dr["attr_type"];
                    try {
                        mi.AttrDbType = this._metadataTypesDbTypes[mi.AttrType];
                    } catch(KeyNotFoundException err) {
                        LogClient.Error(err);
                        throw new Exception("Неизвестный тип поля " + mi.AttrType + " поля " + name + " таблицы " + table);
                    }
                    mi.AttrDesc = (string)dr["attr_desc"];
                    mi.AttrTable = table;
                    mi.AttrDefaultValue = dr["attr_dft_value"];
                    mi.OwnerTable = table == owner ? null : owner;
                } else {
                    // A row without attr_id only records an inherited owner, or is logged as a new
                    // field of its own table.
                    if(table != owner) {
                        mi.OwnerTable = owner;
                        LogClient.Warn(string.Format("Поле {0}.{1} является унаследованным от таблицы {2}", table, name, owner));
                    }
                    else LogClient.Warn(string.Format("Поле {0}.{1} является новым", table, name));
                }
            }
        }
        internal void Release() {
            // Clears the pool that holds this connection, so pooled connections to the same
            // database are closed.
            SQLiteConnection.ClearPool(this._conn);
        }

        /// <summary>
        /// Chosen over Select(string, object[]) whenever every argument is a SQLiteParameter, as
        /// the more specific params type; the parameters are added as they are, without Bind.
        /// </summary>
        internal DataTable Select(string sql, params SQLiteParameter[] parameters) {
            using(var command = this.CreateCommand(sql, parameters))
                return this.Select(command);
        }

        internal DataTable Select(SQLiteCommand command) {
            using(var adapter = this.CreateAdapter(command)) {
                var table = new DataTable();
                this.Fill(adapter, table);
                return table;
            }
        }

        internal List<IActivityModel> GetActivityModels(long? competitionId) {
            // A null competitionId compares with = NULL, which matches no row.
            return ReadModels<ActivityModel, IActivityModel>(this.Select("SELECT * FROM [Activity] WHERE [competition_id] = @competitionId", new SQLiteParameter("@competitionId", competitionId)));
        }

        /// <summary>
        /// The document's competition (its one Competition row), or null in a new database.
        /// </summary>
        internal ICompetitionModel GetCompetitionModel() {
            return ReadModels<CompetitionModel, ICompetitionModel>(this.Select("SELECT * FROM [Competition] ORDER BY [id] LIMIT 1")).FirstOrDefault();
        }

        internal void UpdateOrInsertCompetition(ICompetitionModel model) {
            // A new model receives the id SQLite assigned; an existing model keeps its own.
            model.Id = UpdateOrInsert("Competition", model, model.Id);
        }

        internal void UpdateOrInsertActivity(IActivityModel model) {
            model.Id = UpdateOrInsert("Activity", model, model.Id);
        }

        /// <summary>
        /// Writes a team read from the database back to its row.
        /// </summary>
        internal void UpdateTeam(ITeamModel model) {
            // Id.Value throws for a team without an id, so this method only updates and never
            // inserts.
            UpdateOrInsert("Team", model, model.Id.Value);
        }

        internal void UpdateSportsman(ISportsmanModel model) {
            UpdateOrInsert("Sportsman", model, model.Id.Value);
        }

        /// <summary>
        /// Writes every [DataField] of the model but the id to its row: a new row when id is null.
        /// Returns the row's id.
        /// </summary>
        private long UpdateOrInsert(string tableName, object model, long? id) {
            // id is left out of the column list: the insert lets SQLite assign it, and the update
            // uses it only in WHERE.
            var fields = DataFields(model.GetType()).Where(f => f.Column != "id").ToList();
            // A null property value is sent as DBNull, which writes NULL.
            var parameters = fields.Select(f => new SQLiteParameter("@" + f.Column, f.Property.GetValue(model) ?? DBNull.Value)).ToList();
            parameters.Add(new SQLiteParameter("@id", (object)id ?? DBNull.Value));
            // Example: fields name and type with a null id give INSERT INTO [Activity] ([name],
            // [type]) VALUES (@name, @type); with id 7 they give UPDATE [Activity] SET [name] =
            // @name, [type] = @type WHERE [id] = @id.
            if(id == null) {
                this.ExecuteNonQuery(String.Format("INSERT INTO [{0}] ({1}) VALUES ({2})", tableName,
                    String.Join(", ", fields.Select(f => "[" + f.Column + "]")), String.Join(", ", fields.Select(f => "@" + f.Column))), parameters.ToArray());
                return this.LastInsertRowId;
            }
            this.ExecuteNonQuery(String.Format("UPDATE [{0}] SET {1} WHERE [id] = @id", tableName,
                String.Join(", ", fields.Select(f => "[" + f.Column + "] = @" + f.Column))), parameters.ToArray());
            // An id with no matching row updates nothing and is still returned.
            return id.Value;
        }

        internal List<IFightModel> GetFightModels(long activity_id) {
            return ReadModels<FightModel, IFightModel>(this.SelectFightForActivity(activity_id));
        }

        internal List<ITeamModel> GetTeamModels(long activity_id) {
            return ReadModels<TeamModel, ITeamModel>(this.SelectTeamForActivity(activity_id));
        }

        internal List<ITeamDisciplineModel> GetTeamDisciplineModels(long activity_id) {
            return ReadModels<TeamDisciplineModel, ITeamDisciplineModel>(this.SelectTeamDisciplinesForActivity(activity_id));
        }

        internal List<ITeamModel<TEAMATTR, SPATTR>> GetTeamModels<TEAMATTR, SPATTR>(long activity_id)
            where TEAMATTR : class, IAttributeModel<TEAMATTR>, new()
            where SPATTR : class, IAttributeModel<SPATTR>, new() {
            var teams = ReadModels<TeamModel<TEAMATTR, SPATTR>, ITeamModel<TEAMATTR, SPATTR>>(this.SelectTeamForActivity(activity_id));
            // A team's sportsmen are the ones linked to it; the team is unmodified after.
            foreach(var team in teams) {
                // One query runs per team.
                foreach(var sportsman in ReadModels<SportsmanModel<SPATTR>, ISportsmanModel<SPATTR>>(this.Select("SELECT s.* FROM [Sportsman] s INNER JOIN [sportsman_team] st ON st.[sportsman_id] = s.[id] WHERE st.[team_id] = @team_id", new SQLiteParameter("@team_id", team.Id))))
                    team.Sportsmans.Add(sportsman);
                team.ResetModified();
            }
            return teams;
        }

        internal List<IAgeModel> GetAgeModels(long activity_id) {
            return ReadModels<AgeModel, IAgeModel>(this.Select("SELECT * FROM [Age] WHERE [activity_id] = @activity_id", new SQLiteParameter("@activity_id", activity_id)));
        }

        internal List<IDisciplineModel> GetDisciplineModels(long activity_id) {
            return ReadModels<DisciplineModel, IDisciplineModel>(this.Select("SELECT * FROM [Discipline] WHERE [activity_id] = @activity_id", new SQLiteParameter("@activity_id", activity_id)));
        }

        internal List<IWinReasonModel> GetWinReasonModels(long activity_id) {
            return ReadModels<WinReasonModel, IWinReasonModel>(this.Select("SELECT * FROM [WinReason] WHERE [activity_id] = @activity_id", new SQLiteParameter("@activity_id", activity_id)));
        }

        internal List<ISexModel> GetSexModels() {
            // The id column becomes a string whatever its stored type; name and shortname are null
            // when the cell is not text.
            return this.Select("SELECT * FROM [Sex]").Rows.Cast<DataRow>()
                .Select(r => (ISexModel)new SexModel { Id = Convert.ToString(r["id"]), Name = r["name"] as string, ShortName = r["shortname"] as string }).ToList();
        }

        internal List<ISportsmanModel> GetSportsmanModels(long activity_id) {
            return ReadModels<SportsmanModel, ISportsmanModel>(this.SelectSportsmanForActivity(activity_id));
        }

        /// <summary>
        /// Each [DataField] of the type, non-public properties included, with the property that
        /// holds it.
        /// </summary>
        private static IEnumerable<(string Column, PropertyInfo Property)> DataFields(Type type) {
            // Only attributes declared on the property itself count; a property with two
            // [DataField] attributes appears twice, once per column.
            return type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .SelectMany(p => p.GetCustomAttributes<DataFieldAttribute>(false).Select(a => (a.FieldName, p)));
        }

        /// <summary>
        /// One model a row: every column a [DataField] of T names is converted to its property's
        /// type. The models come initialized and unmodified.
        /// </summary>
        private static List<I> ReadModels<T, I>(DataTable table) where T : NotifyModifiedModel, I, new() {
            // Skips fields whose column the query did not return or whose property has no setter,
            // so a narrower select leaves those properties at their defaults.
            var fields = DataFields(typeof(T)).Where(f => f.Property.CanWrite && table.Columns.Contains(f.Column)).ToList();
            var models = new List<I>();
            foreach(DataRow row in table.Rows) {
                var model = new T();
                foreach(var f in fields) {
                    var value = row[f.Column];
                    var type = Nullable.GetUnderlyingType(f.Property.PropertyType) ?? f.Property.PropertyType;
                    // Converts with the invariant culture; for example, an INTEGER 5 read as long
                    // sets an int property to 5.
                    f.Property.SetValue(model, value == DBNull.Value ? null : Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
                }
                // Initialize runs after every field is set, then ResetModified, so loading never
                // marks the model modified.
                model.Initialize();
                model.ResetModified();
                models.Add(model);
            }
            return models;
        }

        /// <summary>
        /// The adapter is handed back so the caller can later pass it to Update with the changed
        /// table.
        /// </summary>
        internal DataTable SelectForUpdate(string sql, out SQLiteDataAdapter adapter, bool createCommands, params SQLiteParameter[] parameters) {
            var table = new DataTable();
            var command = this.CreateCommand(sql, parameters);
            adapter = this.CreateAdapter(command);
            this.Fill(adapter, table);

            if(createCommands == false)
                return table;

            // SQLiteCommandBuilder derives the insert, update and delete commands from the select
            // text; they are built only on request.
            var cb = new SQLiteCommandBuilder(adapter);
            adapter.InsertCommand = cb.GetInsertCommand();
            adapter.UpdateCommand = cb.GetUpdateCommand();
            adapter.DeleteCommand = cb.GetDeleteCommand();
            return table;
        }

        internal int Update(SQLiteDataAdapter adapter, DataTable table) {
            // Returns 0 without touching the table when the adapter has no command at all.
            if(adapter.DeleteCommand == null && adapter.InsertCommand == null && adapter.SelectCommand == null && adapter.UpdateCommand == null)
                return 0;
            return adapter.Update(table);
        }

        #region Приватные

        private void CheckConnectionState() {
            // A broken connection is closed and opened again, a closed one is opened, and any
            // other state is left as it is.
            switch(this._conn.State) {
                case ConnectionState.Broken:
                    this._conn.Close();
                    this._conn.Open();
                    break;

                case ConnectionState.Closed:
                    this._conn.Open();
                    break;
            }
        }

        private void ReadTableInfo(SQLiteDataReader reader) {
            // For each table the reader gives, except _INFO_TABLE itself, adds one _INFO_TABLE row
            // naming it as both table and field, with fixed rights, sync and user values and the
            // current time.
            if(reader["name"].ToString() != "_INFO_TABLE")
                this.ExecuteNonQuery(@"INSERT INTO [_INFO_TABLE] (
                    [tbl_last_modified],
                    [tbl_access_rights],
                    [tbl_sync_id],
                    [tbl_user_id],
                    [tbl_name],
                    [tbl_fld_name],
                    [is_sync_disabled],
                    [tbl_fld_desc],
                    [tbl_fld_type],
                    [tbl_fld_dft_value]
                  ) VALUES (
                    @tbl_last_modified,
                    @tbl_access_rights,
                    @tbl_sync_id,
                    @tbl_user_id,
                    @tbl_name,
                    @tbl_fld_name,
                    @is_sync_disabled,
                    @tbl_fld_desc,
                    @tbl_fld_type,
                    @tbl_fld_dft_value
                  )",
                new SQLiteParameter("@tbl_last_modified", DateTime.Now),
                new SQLiteParameter("@tbl_access_rights", 420),
                new SQLiteParameter("@tbl_sync_id", (object)0),
                new SQLiteParameter("@tbl_user_id", (object)0),
                new SQLiteParameter("@is_sync_disabled", (object)0),
                new SQLiteParameter("@tbl_name", reader["name"].ToString()),
                new SQLiteParameter("@tbl_fld_name", reader["name"].ToString()),
                new SQLiteParameter("@tbl_fld_desc", "*"),
                new SQLiteParameter("@tbl_fld_type", "text"),
                new SQLiteParameter("@tbl_fld_dft_value", "(lower(hex(randomblob(16))))")
            );
        }

        #endregion

        #endregion
    }
}
