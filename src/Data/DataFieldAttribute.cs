/*
 * Marks a property with the field name it maps to; DataTransferObjectFactory reads these marks,
 * and IsAttribute keeps a field out of its DataFields list while the field still gets accessors.
 */
using System;

namespace GaldeDex.Data
{
    [AttributeUsage(AttributeTargets.Property)]
    public class DataFieldAttribute : Attribute
    {
        string _fieldName;
        bool _isAttribute;
        internal static Type Type = typeof(DataFieldAttribute);

        public DataFieldAttribute(string fieldName)
        {
            FieldName = fieldName;
        }

        public string FieldName
        {
            get => _fieldName;
            private set => _fieldName = value;
        }

        public bool IsAttribute
        {
            get => _isAttribute;
            set => _isAttribute = value;
        }
    }
}
