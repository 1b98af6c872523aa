/*
 * Contract for a competition's header data: name, place, date range and the two chief officials.
 * It also holds the activities that belong to the competition. It adds change and modification
 * notice, cloning and assignment from another competition.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using GaldeDex.Data;
using GaldeDex.Model;

namespace GaldeDex.DataObjects.Model
{
    public interface ICompetitionModel : INotifyPropertyChanged, IDataTransferObject,
        INotifyModified, ICloneable<ICompetitionModel>, IAssignable<ICompetitionModel>
    {
        long? Id { get; set; }
        long? ExtId { get; set; }
        string Name { get; set; }
        string Location { get; set; }
        /// <summary>
        /// Both dates are nullable, so a competition may have no start or end date yet.
        /// </summary>
        DateTime? DateFrom { get; set; }
        DateTime? DateTo { get; set; }
        string MainJudge { get; set; }
        string MainSecretary { get; set; }
        /// <summary>
        /// Activity type shared by every activity of the competition.
        /// </summary>
        ulong Type { get; set; }
        /// <summary>
        /// Activitys has only a getter: callers change what the collection holds, never the
        /// collection object itself.
        /// </summary>
        ICollection<IActivityModel> Activitys { get; }

        #region Property names

        string NamePropertyName { get; }

        #endregion
    }
}
