/*
 * Declares a database converter that reports a Version, tests a database with RequireUpdate and
 * applies itself with Update, each test returning bool.
 */
using System;

namespace GaldeDex.Data.Converters
{
    interface IDataBaseConverter
    {
        Version Version { get; }

        bool RequireUpdate(SQLiteDB db);
        bool Update(SQLiteDB db);
    }
}
