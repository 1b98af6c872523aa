/*
 * Extends the base item with the list of activity items it contains.
 */
using System.Collections.Generic;
using GaldeDex.Properties;

namespace GaldeDex.Data.Model
{
    interface ISportItem : IBaseActivityItem
    {
        List<IActivityItem> Activities { get; }
    }
}
