/*
 * A team model that also exposes the team's discipline entries as an ObservableCollection, so
 * bound views see additions and removals.
 */
using System.Collections.ObjectModel;
using GaldeDex.Data;
using GaldeDex.Model;

namespace GaldeDex.DataObjects.Model
{
    public interface ITeamDisciplineCollection : ITeamModel, IDataTransferObject, IDataRuntimeObject,
        INotifyModified, ICloneable<ITeamModel>, IAssignable<ITeamModel>, IDetachable
    {
        ObservableCollection<ITeamDisciplineModel> TeamDisciplines { get; }
    }
}
