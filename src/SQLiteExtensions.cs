/*
 * Helpers around System.Data.SQLite and ADO.NET tables: typed, null-aware reads from DataRow and
 * SQLiteDataReader, parameter creation and defaults for commands, row lookup and change counting
 * on DataTable, and parsing of dates stored as text. The DataRow getters return null when the
 * column is absent or holds DBNull, and convert other values through Convert2. GetNullableDate and
 * ToDate parse text dates with the same two exact formats, and ToDateString writes them back in
 * the first format through ToIsoString.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.IO;
using System.Linq;

namespace GaldeDex {

    using DataRow = System.Data.DataRow;

    static class SQLiteExtensions {

        #region Fields

        /// <summary>
        /// TryParseExact accepts a string that matches either entry: a timestamp with a time-zone
        /// designator, or a bare date.
        /// </summary>
        private static readonly string[] _dateFormats = new[] {
            "yyyy-MM-ddTHH:mm:ssK",
            "yyyy-MM-dd"
        };

        #endregion

        #region Methods

        internal static int ChangeCount(this DataTable dataTable)
        {
            int count = 0;
            // Deleted rows stay in Rows until changes are accepted, so they are counted, while
            // Unchanged and Detached rows are not. Two modified rows and one deleted row give 3.
            foreach (DataRow dataRow in dataTable.Rows)
            {
                switch (dataRow.RowState)
                {
                    case DataRowState.Added:
                    case DataRowState.Deleted:
                    case DataRowState.Modified:
                        ++count;
                        break;
                }
            }
            return count;
        }

        internal static void ClearAndDispose(this DataTable table) {
            // Clear removes the rows before Dispose runs, and the table must not be used
            // afterwards.
            table.Clear();
            table.Dispose();
        }

        internal static SQLiteParameter CreateInputParam(this DbType dbType, string paramName, object objValue) {
            switch (dbType) {
                // DBNull becomes false. Text is read as an integer, so "0" gives false and any
                // other number gives true, while text such as "true" throws FormatException from
                // int.Parse.
                case DbType.Boolean: return objValue == DBNull.Value ? new SQLiteParameter(paramName, false) : objValue is string ? new SQLiteParameter(paramName, Convert.ToBoolean(int.Parse(((string)(objValue)).ToLower()))) : new SQLiteParameter(paramName, Convert.ToBoolean(objValue));

                // DBNull becomes 0 for all three integer types. Text for Int16 is parsed as int,
                // so that parameter carries an int rather than a short.
                case DbType.Int16: return objValue == DBNull.Value ? new SQLiteParameter(paramName, (object)0) : objValue is string ? new SQLiteParameter(paramName, int.Parse((string)objValue)) : new SQLiteParameter(paramName, Convert.ToInt16(objValue));

                case DbType.Int32: return objValue == DBNull.Value ? new SQLiteParameter(paramName, (object)0) : objValue is string ? new SQLiteParameter(paramName, int.Parse((string)objValue)) : new SQLiteParameter(paramName, Convert.ToInt32(objValue));

                case DbType.Int64: return objValue == DBNull.Value ? new SQLiteParameter(paramName, (object)0) : objValue is string ? new SQLiteParameter(paramName, long.Parse((string)objValue)) : new SQLiteParameter(paramName, Convert.ToInt64(objValue));

                case DbType.Binary:
                    if (objValue == DBNull.Value) return new SQLiteParameter(paramName, DBNull.Value);
                    if (objValue is Stream) {
                        var stream = (Stream)objValue;
                        // A Stream is read from its current position into an array sized by its
                        // Length. Any other non-null binary value breaks out to the generic
                        // parameter below.
                        var bytes = new byte[stream.Length];
                        stream.Read(bytes, 0, (int)stream.Length);
                        return new SQLiteParameter(paramName, bytes);
                    }
                    break;

                case DbType.Date:
                case DbType.DateTime: {
                        // DateTime.MinValue is stored as NULL, just as DBNull is. Other values go
                        // through Convert.ToDateTime, which parses strings with the current
                        // culture.
                        return (objValue == DBNull.Value || (objValue is DateTime && (DateTime)objValue == DateTime.MinValue)) ? new SQLiteParameter(paramName, DBNull.Value) : new SQLiteParameter(paramName, Convert.ToDateTime(objValue));
                    }
            }
            // Every other DbType, and binary values that are not streams, pass the value through
            // unchanged.
            return new SQLiteParameter(paramName, objValue);
        }

        internal static DataRow FindRow(this DataTable table, string field, Predicate<object> match) {
            var row = default(DataRow);
            // Scans every row and keeps the last match, not the first; returns null if nothing
            // matches.
            foreach (DataRow item in table.Rows) if (match(item[field])) row = item;
            return row;
        }

        /// <summary>
        /// Looks rows up by the table's primary key, which must be set; values follow the key
        /// columns in order.
        /// </summary>
        internal static DataRow FindRow(this DataTable table, string fields, params object[] values) { return table.Rows.Find(values); }

        /// <summary>
        /// Stored values convert through long, so 0 gives false and any other number, such as 2,
        /// gives true. An absent column or DBNull gives null.
        /// </summary>
        internal static bool? GetBoolean(this DataRow row, string field) { return row.Table.Columns.Contains(field) && row[field] != DBNull.Value ? (bool?)(row[field].Convert2<long>() != 0) : null; }

        internal static double? GetDouble(this DataRow row, string field) { return row.Table.Columns.Contains(field) && row[field] != DBNull.Value ? (double?)row[field].Convert2<double>() : null; }

        /// <summary>
        /// Convert2 accepts a Guid stored either as 16 bytes or as text.
        /// </summary>
        internal static Guid? GetGuid(this DataRow row, string field) { return row.Table.Columns.Contains(field) && row[field] != DBNull.Value ? (Guid?)row[field].Convert2<Guid>() : null; }

        internal static int? GetInt32(this DataRow row, string field) { return row.Table.Columns.Contains(field) && row[field] != DBNull.Value ? (int?)row[field].Convert2<int>() : null; }

        internal static long? GetInt64(this DataRow row, string field) { return row.Table.Columns.Contains(field) && row[field] != DBNull.Value ? (long?)row[field].Convert2<long>() : null; }

        internal static ulong? GetUInt64(this DataRow row, string field) { return row.Table.Columns.Contains(field) && row[field] != DBNull.Value ? (ulong?)row[field].Convert2<ulong>() : null; }

        /// <summary>
        /// DBNull reads as 0, whereas GetNullableInt64 returns null.
        /// </summary>
        internal static long GetInt64(this SQLiteDataReader reader, string name) {
            var obj = reader[name];
            if (obj is DBNull) return 0;
            return reader.GetInt64(reader.GetOrdinal(name));
        }

        internal static long? GetNullableInt64(this SQLiteDataReader reader, string name) { return reader[name] is DBNull ? (long?)null : reader.GetInt64(reader.GetOrdinal(name)); }

        internal static DateTime? GetNullableDate(this DataRow row, string field) {
            if (row.Table.Columns.Contains(field) && row[field] != DBNull.Value) {
                DateTime dateTime;
                // The column must hold text, or the cast throws InvalidCastException. With
                // DateTimeStyles.None, a value that carries an offset or Z is converted to local
                // time, while a bare date comes back at midnight with an unspecified kind. Text
                // that matches neither format throws FormatException.
                if (DateTime.TryParseExact((string)row[field], _dateFormats, null, System.Globalization.DateTimeStyles.None, out dateTime)) return dateTime;
                throw new FormatException();
            }
            return null;
        }

        /// <summary>
        /// Here the conversion is left to the provider's GetDateTime rather than the fixed formats.
        /// </summary>
        internal static DateTime? GetNullableDate(this SQLiteDataReader reader, string name) { return reader[name] is DBNull ? (DateTime?)null : reader.GetDateTime(reader.GetOrdinal(name)); }

        /// <summary>
        /// Returns null for DBNull, and also for any non-string value in that column.
        /// </summary>
        internal static string GetNullableString(this SQLiteDataReader reader, int col) { return reader[col] as string; }

        internal static string GetNullableString(this SQLiteDataReader reader, string name) { return reader[name] == DBNull.Value ? null : reader.GetString(reader.GetOrdinal(name)); }

        /// <summary>
        /// Unlike the typed DataRow getters, this does not check that the column exists, so a
        /// missing name throws. Non-string values go through ToString with the current culture.
        /// </summary>
        internal static string GetNullableString(this DataRow row, string field) { return row[field] == DBNull.Value ? null : row[field].ToString(); }

        internal static string GetString(this DataRow row, string field) { return row.GetNullableString(field) ?? string.Empty; }

        internal static bool IsNullOrEmpty(this DataTable table) { return table == null || table.Rows.Count == 0; }

        internal static void ResetParameters(this SQLiteCommand command) {
            // Values are cleared but the parameters stay attached, so the command can be filled in
            // and run again.
            foreach (SQLiteParameter parameter in command.Parameters)
            { parameter.Value = null; }
        }

        internal static void SetDefaultsParameters(this SQLiteCommand command)
        {
        }

        internal static void SetDefaultValue(this SQLiteParameter parameter) {

            // Marks the parameter nullable and sets a default by type: Guid gets an empty string
            // like the text types, integer types get 0, and booleans get false.
            parameter.IsNullable = true;

            switch (parameter.DbType) {
                case DbType.AnsiString:
                case DbType.String:
                case DbType.Guid:
                    parameter.Value = string.Empty;
                    break;

                case DbType.Boolean:
                    parameter.Value = false;
                    break;

                case DbType.Int16:
                case DbType.Int32:
                case DbType.Int64:
                case DbType.UInt16:
                case DbType.UInt32:
                case DbType.UInt64:
                    parameter.Value = 0;
                    break;

                case DbType.Date:
                case DbType.DateTime:
                    var utcNow = DateTime.Now;
                    // The value is local time from DateTime.Now, cut to whole seconds by removing
                    // the leftover ticks, so 12:00:00.7 becomes 12:00:00.
                    utcNow = utcNow.AddTicks(-(utcNow.Ticks % TimeSpan.TicksPerSecond));
                    parameter.Value = utcNow;
                    break;

                default:
                    // Any other DbType keeps its current value, and Trace.Fail reports the message
                    // to the trace listeners.
                    Trace.Fail("Unkown data type");
                    break;
            }
        }

        /// <exception cref="FormatException"/>
        internal static DateTime ToDate(string value) {
            var date = default(DateTime);
            // Same formats and parsing rules as GetNullableDate, but applied to text passed in
            // directly.
            if (DateTime.TryParseExact(value, _dateFormats, null, System.Globalization.DateTimeStyles.None, out date)) return date;
            throw new FormatException();
        }

        /// <exception cref="FormatException"/>
        internal static string ToDateString(string value) {
            // Rewrites the value in the first format. A bare date comes back as midnight with no
            // offset, since K is empty for an unspecified kind, while a value with an offset is
            // rendered in local time with the local offset.
            return ToDate(value).ToIsoString();
        }
        #endregion
    }
}
