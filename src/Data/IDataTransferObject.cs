/*
 * Declares reading and writing of field values by field name, with values passed as object.
 */
namespace GaldeDex.Data
{
    public interface IDataTransferObject
    {
        object GetFieldValue(string fieldName);

        void SetFieldValue(string fieldName, object value);
    }
}
