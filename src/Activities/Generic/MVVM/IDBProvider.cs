/*
 * Declares one member exposing the SQLite database; ICompetitionDocumentContent inherits it.
 */
using GaldeDex.Data;

namespace GaldeDex.Activities.Generic.MVVM
{
    public interface IDBProvider
    {
        SQLiteDB DB { get; }
    }
}
