using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using GaldeDex.Data;

namespace GaldeDex.Helpers
{
    static class AssignUtils
    {
        /// <summary>
        /// Writes the models back to the table the rows were read from (the DataTable's name): a row
        /// is matched to a model by the key column and updated with the model's fields, a model with
        /// no row is inserted in the sorter's order and takes the new key, and a row that no model
        /// holds any more is deleted.
        /// </summary>
        internal static void Assign<T>(SQLiteDB db, string keyColumn, DataTable table, IList<T> items, Func<IList<T>, IEnumerable<T>> sorter) where T : IDataTransferObject
        {
            var fields = table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).Where(c => c != keyColumn && HasField(items.FirstOrDefault(), c)).ToList();
            var rowKeys = new HashSet<long>(table.Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r[keyColumn])));
            var keys = new HashSet<object>();
            using (var transaction = db.BeginTransaction())
            {
                foreach (var item in sorter(items))
                {
                    var parameters = fields.Select(f => new SQLiteParameter("@" + f, item.GetFieldValue(f))).ToArray();
                    var key = item.GetFieldValue(keyColumn);
                    if (key != null && rowKeys.Contains(Convert.ToInt64(key)))
                    {
                        using (var command = db.CreateCommandUpdate(table.TableName, fields, "[" + keyColumn + "] = @key", parameters))
                        {
                            command.Parameters.AddWithValue("@key", key);
                            db.ExecuteNonQuery(command);
                        }
                    }
                    else
                    {
                        using (var command = db.CreateCommandInsert(table.TableName, fields, parameters))
                            db.ExecuteNonQuery(command);
                        key = db.SelectInsertedRowId();
                        item.SetFieldValue(keyColumn, key);
                    }
                    keys.Add(Convert.ToInt64(key));
                }
                foreach (DataRow row in table.Rows)
                {
                    if (!keys.Contains(Convert.ToInt64(row[keyColumn])))
                        db.ExecuteNonQuery("DELETE FROM `" + table.TableName + "` WHERE [" + keyColumn + "] = @key", new SQLiteParameter("@key", row[keyColumn]));
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// A column the model has no field for (a view's joined column) is not written.
        /// </summary>
        static bool HasField(IDataTransferObject item, string field)
        {
            try
            {
                item?.GetFieldValue(field);
                return item != null;
            }
            catch (KeyNotFoundException)
            {
                return false;
            }
        }
    }
}
