using System.Windows;

namespace GaldeDex.Data
{
    /// <summary>
    /// Accesses transfer object fields by name; DataFields lists the fields it supports.
    /// </summary>
    public interface IDataTransferObjectFactory
    {
        string[] DataFields { get; }

        object GetFieldValue(IDataTransferObject dataTransferObject, string fieldName);

        void SetFieldValue(IDataTransferObject dataTransferObject, string fieldName, object value);

        /// <summary>
        /// Returns false, not an exception, when the property path cannot be read.
        /// </summary>
        bool TryGetPropertyValue(IDataTransferObject dataTransferObject, string propertyPath, out object value);
    }
}
