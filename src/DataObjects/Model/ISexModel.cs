/*
 * Read-only contract for a sex entry with id, names and title. It is sortable through IComparable
 * and can be checked against another entry.
 */
using System;

namespace GaldeDex.DataObjects.Model
{
    public interface ISexModel : IComparable
    {
        string Id { get; }

        string Name { get; }

        string ShortName { get; }

        string Title { get; }

        bool IsApplicable(ISexModel obj);
    }
}
