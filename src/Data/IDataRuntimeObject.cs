/*
 * Declares a nullable database Id, a Guid UID and the name of the Id property.
 */
using System;

namespace GaldeDex.Data
{
    public interface IDataRuntimeObject
    {
        long? Id { get; set; }

        Guid UID { get; }

        string IdPropertyName { get; }
    }
}
