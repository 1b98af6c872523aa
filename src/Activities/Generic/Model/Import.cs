/*
 * Declares the callback that imports a dictionary file into a database for one activity id.
 */
using GaldeDex.Data;
using GaldeDex.DataObjects.Model;
using GaldeDex.Services;

namespace GaldeDex.Activities.Generic.Model
{
    delegate void ImportDictionaryDelegate(SQLiteDB db, long activity_id, string filePath);
}
