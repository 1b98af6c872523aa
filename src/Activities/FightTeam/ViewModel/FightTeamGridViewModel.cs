using GaldeDex.Activities.Generic.ViewModel;
using GaldeDex.Activities.Generic.ViewModel.Grid;

namespace GaldeDex.Activities.FightTeam.ViewModel
{
    /// <summary>
    /// Team-fight grid whose two team-name labels mirror the current fight area: the bottom label
    /// follows the red team, the top label the blue team.
    /// </summary>
    public class FightTeamGridViewModel : FightGridViewModelBase
    {
        public FightTeamGridViewModel()
        { }

        protected override LabelViewModel CreateTeamInfoBottomLabelViewModel()
        {
            // Each property is a delegate evaluated against the grid view model at read time, so
            // the label follows whichever fight area is current rather than the one present at
            // creation.
            return LabelViewModel.Create().Do(p =>
            {
                p.Text = delegate(FightGridViewModelBase vm)
                {
                    // With no fight area, text, colour and background all fall back to an empty
                    // string.
                    return vm.FightAreaVm == null ? "" : vm.FightAreaVm.RedTeamNameLabelVm.Text;
                };
                p.ColorSelector = delegate(FightGridViewModelBase vm)
                {
                    return vm.FightAreaVm == null ? "" : vm.FightAreaVm.RedTeamNameLabelVm.ColorSelector(vm);
                };
                p.Background = delegate(FightGridViewModelBase vm)
                {
                    return vm.FightAreaVm == null ? "" : vm.FightAreaVm.RedTeamNameLabelVm.Background(vm);
                };
            });
        }

        protected override LabelViewModel CreateTeamInfoTopLabelViewModel()
        {
            return LabelViewModel.Create().Do(p =>
            {
                p.Text = delegate(FightGridViewModelBase vm)
                {
                    // Same pattern as the bottom label, but reading the blue team's label instead
                    // of the red one.
                    return vm.FightAreaVm == null ? "" : vm.FightAreaVm.BlueTeamNameLabelVm.Text;
                };
                p.ColorSelector = delegate(FightGridViewModelBase vm)
                {
                    return vm.FightAreaVm == null ? "" : vm.FightAreaVm.BlueTeamNameLabelVm.ColorSelector(vm);
                };
                p.Background = delegate(FightGridViewModelBase vm)
                {
                    return vm.FightAreaVm == null ? "" : vm.FightAreaVm.BlueTeamNameLabelVm.Background(vm);
                };
            });
        }
    }
}
