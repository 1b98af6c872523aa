using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Activities.Generic.ViewModel.Grid;
using GaldeDex.Model;
using GaldeDex.MVVM;

namespace GaldeDex.Activities.Generic.ViewModel;

public abstract partial class FightGridViewModelBase : GaldeDex.MVVM.ViewModel, ICanvasViewModel, IFightGridViewModel, IDetachable {
    private bool flag;
    /// <summary>
    /// Concrete grids supply the bottom and top team-info labels.
    /// </summary>
    protected abstract LabelViewModel CreateTeamInfoBottomLabelViewModel();
    protected abstract LabelViewModel CreateTeamInfoTopLabelViewModel();
    /// <summary>
    /// Setup runs here, before any derived constructor body has executed.
    /// </summary>
    public FightGridViewModelBase() {
        Init();
    }
    ~FightGridViewModelBase() {
    }
}
