using System.Windows;

namespace GaldeDex.Data
{
    /// <summary>
    /// Accesses transfer object fields by name; DataFields lists the fields it supports.
    /// </summary>
    public interface IDataTransferObjectFactory
    {
        string[] DataFields { get; }

        /// <summary>
        /// The field-to-property map of the type (the factory itself).
        /// </summary>
        IDataTransferObjectFactory ObjectSchema { get; }

        /// <summary>
        /// The name of the property that holds the field, for change notification.
        /// </summary>
        string GetFieldName(string fieldName);

        object GetFieldValue(IDataTransferObject dataTransferObject, string fieldName);

        void SetFieldValue(IDataTransferObject dataTransferObject, string fieldName, object value);

        /// <summary>
        /// Returns false, not an exception, when the property path cannot be read.
        /// </summary>
        bool TryGetPropertyValue(IDataTransferObject dataTransferObject, string propertyPath, out object value);
    }
}
