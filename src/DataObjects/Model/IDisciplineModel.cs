using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using GaldeDex.Data;
using GaldeDex.Model;

namespace GaldeDex.DataObjects.Model
{
    /// <summary>
    /// Contract for a discipline; it is comparable, so discipline lists can be sorted.
    /// </summary>
    public interface IDisciplineModel : INotifyPropertyChanged, IDataTransferObject, IDataRuntimeObject,
        INotifyModified, ICloneable<IDisciplineModel>, IAssignable<IDisciplineModel>, IComparable, IDetachable
    {
        long? ExtId { get; set; }
        long? ActivityId { get; set; }
        /// <summary>
        /// Sex is kept both as a raw string and as SexModel.
        /// </summary>
        string Sex { get; set; }
        long? AgeCat { get; set; }
        /// <summary>
        /// Range bounds are nullable, so a discipline may have no lower or upper limit.
        /// </summary>
        int? ValueFrom { get; set; }
        int? ValueTo { get; set; }
        string Name { get; set; }
        string Desc { get; set; }
        string Title { get; set; }
        IAgeModel AgeModel { get; set; }
        /// <summary>
        /// The fights and the teams of the discipline, as the activity links them.
        /// </summary>
        ObservableCollection<IFightModel> Fights { get; set; }
        ObservableCollection<ITeamModel<TeamAttributeModel, SportsmanAttributeModel>> Teams { get; set; }
        /// <summary>
        /// A third-place fight is held in this discipline.
        /// </summary>
        bool HasThirdPlace { get; }
        ISexModel SexModel { get; set; }
        /// <summary>
        /// Set by the draw's check (LotValidator).
        /// </summary>
        int Error { get; set; }

        #region Property names

        /// <summary>
        /// Property name strings for change notification on the properties they name.
        /// </summary>
        string DescPropertyName { get; }
        string TitlePropertyName { get; }

        #endregion
    }
}
