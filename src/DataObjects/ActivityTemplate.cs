/*
 * Holds a numeric ID paired with a Type under the name ViewModelType, both read-write properties
 * over private fields with no checks.
 */
using System;

namespace GaldeDex.DataObjects
{
    class ActivityTemplate 
    {
        internal ActivityTemplate()
        {
        }

        UInt64 ID_internal;
        Type ViewModelType_internal;

        internal UInt64 ID
        {
            get { return ID_internal; }
            set { ID_internal = value; }
        }
        internal Type ViewModelType
        {
            get { return ViewModelType_internal; }
            set { ViewModelType_internal = value; }
        }
    }
}
