/*
 * Holds a numeric ID paired with a Type under the name ImportModelType, both read-write properties
 * over private fields with no checks.
 */
using System;

namespace GaldeDex.DataObjects
{
    class ImportTemplate 
    {
        internal ImportTemplate()
        {
        }

        UInt64 ID_internal;
        Type ImportModelType_internal;

        internal UInt64 ID
        {
            get { return ID_internal; }
            set { ID_internal = value; }
        }
        internal Type ImportModelType
        {
            get { return ImportModelType_internal; }
            set { ImportModelType_internal = value; }
        }
    }
}
