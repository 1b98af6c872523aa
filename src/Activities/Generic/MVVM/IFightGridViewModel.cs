/*
 * Declares the bracket grid's view model. It holds the fights shown, a WPF Canvas to draw on and
 * the root fight node. It also carries flags for the legend, round numbers, inactive fights and
 * errors. It is detachable and reaches its fight activity through ParentViewModel.
 */
using System.Collections.Generic;
using GaldeDex.DataObjects.Model;
using System.Windows.Controls;
using DevExpress.Mvvm;
using GaldeDex.Model;
using GaldeDex.Activities.Generic.ViewModel;


namespace GaldeDex.Activities.Generic.MVVM
{
    public interface IFightGridViewModel : IDetachable
    {
        bool CanRemoveFights { get; }
        Canvas Canvas { get; }
        IList<IFightModel> Fights { get; set; }
        IFightViewModel FightViewModel { get; }
        bool HasErrors { get; }
        IFightActivityViewModel ParentViewModel { get; }
        bool ShowInactive { get; set; }
        bool ShowLegend { get; }
        bool ShowNumRounds { get; }
    }
}
