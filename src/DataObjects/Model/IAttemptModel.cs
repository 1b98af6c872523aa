/*
 * Contract for one attempt record. It can report property changes and modification, be cloned and
 * detached, and take another attempt's values through Assign.
 */
using System;
using System.ComponentModel;
using GaldeDex.Data;
using GaldeDex.Model;

namespace GaldeDex.DataObjects.Model
{
    public interface IAttemptModel : INotifyPropertyChanged, IDataTransferObject, IDataRuntimeObject,
        INotifyModified, ICloneable<IAttemptModel>, IDetachable
    {
        long? ActivityId { get; set; }
        long? AttemptId { get; set; }
        long? DisciplineId { get; set; }
        long? ExtId { get; set; }
        long? TeamId { get; set; }
        int Num { get; set; }
        double Points { get; set; }
        bool IsDone { get; set; }
        /// <summary>
        /// CoeffComplexity has only a getter, so implementations derive it and callers cannot set
        /// it.
        /// </summary>
        double? CoeffComplexity { get; }
        IAttemptModel Attempt { get; set; }
        IDisciplineModel Discipline { get; set; }
        ITeamModel TeamModel { get; set; }

        void Assign(IAttemptModel model);
    }
}
