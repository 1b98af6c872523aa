/*
 * Declares an activity of a competition: its ids, type, name, team flag and order, together with
 * its activity string and competition. It notifies changes and modifications, reads and writes
 * fields by name, clones and detaches. Assign copies another model into it.
 */
using System;
using System.ComponentModel;
using System.Dynamic;
using System.Windows;
using GaldeDex.Data;
using GaldeDex.Data.Model;
using GaldeDex.Model;

namespace GaldeDex.DataObjects.Model
{
    public interface IActivityModel : INotifyPropertyChanged, IDataTransferObject, INotifyModified, ICloneable<IActivityModel>, IDetachable
    {
        long? Id { get; set; }
        long? ExtId { get; set; }
        long CompetitionId { get; set; }
        ulong Type { get; set; }
        string Name { get; set; }
        bool IsTeam { get; set; }
        int Order { get; set; }

        string NamePropertyName { get; }

        IActivityString ActivityString { get; }
        ICompetitionModel Competition { get; }

        void Assign(IActivityModel model);
    }
}
