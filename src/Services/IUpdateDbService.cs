/*
 * Internal contract that checks whether an SQLite database needs an update and then performs it,
 * reporting success as a bool.
 */
using System.Data.SQLite;
using GaldeDex.Data;

namespace GaldeDex.Services
{
    internal interface IUpdateDbService
    {
        bool RequireUpdate(SQLiteDB db);

        bool Update(SQLiteDB db);
    }
}
