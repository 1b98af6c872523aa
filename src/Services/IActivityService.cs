/*
 * Internal contract for the kinds of activity: it builds a document view model for an activity,
 * lists the supported kinds as options keyed by ulong, and finds a sport item and its id path.
 */
using System.Collections.Generic;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.DataObjects.Model;
using GaldeDex.Data;
using GaldeDex.Data.Model;
using GaldeDex.Model;

namespace GaldeDex.Services
{
    internal interface IActivityService
    {
        IActivityDocumentContent CreateActivityViewModel(IActivityModel model);

        IEnumerable<OptionModel<ulong>> GetSupportedActivities();

        /// <summary>
        /// Sport items can be looked up by ulong id or by string value.
        /// </summary>
        ISportItem GetSportItem(ulong id);

        ISportItem GetSportItem(string value);

        string GetSportIdPath(ulong id);
    }
}
