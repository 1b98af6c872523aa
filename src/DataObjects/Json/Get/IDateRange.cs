/*
 * Declares an optional start and end date with a read-only title.
 */
using System;

namespace GaldeDex.DataObjects.Json.Get
{
    public interface IDateRange
    {
        DateTime? DateFrom { get; set; }
        DateTime? DateTo { get; set; }
        string Title { get; }
    }
}
