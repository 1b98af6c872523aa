/*
 * Exposes an SQLiteDB and one of its SQLiteTransaction objects through IDbTransaction, sending
 * statements, commit, rollback and connection lookups to the SQLiteDB and passing this wrapper to
 * it. The internal constructor asks the db to open the transaction for this wrapper and, by
 * default, makes disposal end it through the same db.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace GaldeDex.Data
{
    internal class SQLiteDBTransaction : IDisposable, IDbTransaction
    {
        private SQLiteDB _db;
        private SQLiteTransaction _transaction;
        /// <summary>
        /// Invoked by Dispose(bool), whether disposal is explicit or comes from the finalizer.
        /// </summary>
        private Action _onDispose;

        public SQLiteDBTransaction(SQLiteDB db, SQLiteTransaction transaction, Action onDispose)
        {
            _db = db;
            _transaction = transaction;
            _onDispose = onDispose;
        }

        /// <summary>
        /// A transaction on the working database of the open document.
        /// </summary>
        public SQLiteDBTransaction() : this(new SQLiteDB())
        {
        }

        internal SQLiteDBTransaction(SQLiteDB db)
        {
            _db = db;
            // The db receives this wrapper before _onDispose is assigned.
            _transaction = db.OpenTransaction(this);
            _onDispose = () => db.EndTransaction(this);
        }

        internal SQLiteTransaction Transaction => _transaction;

        /// <summary>
        /// Runs through the db rather than through _transaction directly, returning the db's
        /// result.
        /// </summary>
        public int ExecuteNonQuery(string sql, params SQLiteParameter[] parameters)
        {
            return _db.ExecuteNonQuery(sql, parameters);
        }

        public object ExecuteScalar(string sql)
        {
            return _db.ExecuteScalar(sql);
        }
        /// <summary>
        /// Disposal from the finalizer still runs the dispose callback.
        /// </summary>
        ~SQLiteDBTransaction() 
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            try
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch
            {
                throw;
            }          
        }

       /// <summary>
       /// The disposing flag is not read, so both paths run the same callback, once per call.
       /// </summary>
       private void Dispose(bool disposing)
        {
            try
            {
                _onDispose();
            }catch
            {
                throw;
            }
        }

        public void Commit()
        {
            try
            {
                this._db.CommitTransaction(this);
            }
            catch
            {
                throw;
            }
        }

        public IDbConnection Connection
        {
            get
            {
                try
                {
                    return _db.Connection;
                }catch
                {
                    throw;
                }
            }
        }

        public IsolationLevel IsolationLevel
        {
            get
            {
                try
                {
                    // Read from the wrapped SQLiteTransaction, while Connection comes from the db.
                    return _transaction.IsolationLevel;
                }catch
                {
                    throw;
                }
            }
        }

        public void Rollback()
        {
            try
            {
                this._db.RollbackTransaction(this);
            }catch
            {
                throw;
            }
        }
    }
}
