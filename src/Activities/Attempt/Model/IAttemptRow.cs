/*
 * Declares one row of attempts for a team entry. The row is observable and detachable and keeps
 * two collections side by side: proxies in AttemptMatrix and the underlying attempt models in
 * Attempts.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using GaldeDex.DataObjects.Model;
using GaldeDex.Model;

namespace GaldeDex.Activities.Attempt.Model
{
    public interface IAttemptRow : INotifyPropertyChanged, IDetachable
    {
        /// <summary>
        /// Both collections are ObservableCollection, so views bound to them update as items are
        /// added or removed.
        /// </summary>
        ObservableCollection<IAttemptProxy> AttemptMatrix { get; }
        ObservableCollection<IAttemptModel> Attempts { get; }
        ITeamDisciplineModel TeamDisciplineModel { get; }
        /// <summary>
        /// The team's entries, by discipline.
        /// </summary>
        IEnumerable<KeyValuePair<long?, ITeamDisciplineModel>> TeamDisciplines { get; }
    }
}
