/*
 * A team model that also gives its sportsmen as a read-only sequence, next to the team's data,
 * modification, cloning and detaching contracts.
 */
using System.Collections.Generic;
using GaldeDex.Data;
using GaldeDex.Model;

namespace GaldeDex.DataObjects.Model
{
    public interface ISportsmanCollection : ITeamModel, IDataTransferObject, IDataRuntimeObject,
        INotifyModified, ICloneable<ITeamModel>, IAssignable<ITeamModel>, IDetachable
    {
        IEnumerable<ISportsmanModel> Sportsmans { get; }
    }
}
