/*
 * Contract for the link between one team and one discipline. It holds the team's lot, place range
 * and points there. It implements IDataErrorInfo, so bindings can ask for an error text per
 * property.
 */
using System;
using System.ComponentModel;
using GaldeDex.Data;
using GaldeDex.Model;

namespace GaldeDex.DataObjects.Model
{
    public interface ITeamDisciplineModel : INotifyPropertyChanged, IDataTransferObject, IDataRuntimeObject,
        INotifyModified, ICloneable<ITeamDisciplineModel>, IAssignable<ITeamDisciplineModel>, IDetachable, IDataErrorInfo
    {
        long? TeamId { get; set; }
        long? DisciplineId { get; set; }
        /// <summary>
        /// Lot is nullable, so a team can be linked to a discipline before any lot is given.
        /// </summary>
        int? Lot { get; set; }
        /// <summary>
        /// PlaceFrom and PlaceTo hold a range of places, not a single place.
        /// </summary>
        int PlaceFrom { get; set; }
        int PlaceTo { get; set; }
        double Points { get; set; }
        /// <summary>
        /// IsValidLot is settable, so the lot's validity is set from outside and not computed from
        /// Lot.
        /// </summary>
        bool IsValidLot { get; set; }
        IDisciplineModel Discipline { get; set; }        
        /// <summary>
        /// DisciplineTitle has only a getter, so implementations take it from Discipline.
        /// </summary>
        string DisciplineTitle { get; }
        ITeamModel TeamModel { get; set; }

        #region Property names

        string IsValidLotPropertyName { get; }
        string LotPropertyName { get; }
        string PlaceFromPropertyName { get; }
        string PlaceToPropertyName { get; }
        string PointsPropertyName { get; }
        string DisciplinePropertyName { get; }
        string DisciplineTitlePropertyName { get; }

        #endregion
    }
}
