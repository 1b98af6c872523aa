using GaldeDex.Activities.Generic.ViewModel;
using GaldeDex.Activities.Generic.ViewModel.Grid;

namespace GaldeDex.Activities.FightTeam.ViewModel
{
    /// <summary>
    /// Team-fight grid whose two team-name labels show a fight's teams: the bottom label the red
    /// team, the top label the blue team.
    /// </summary>
    public class FightTeamGridViewModel : FightGridViewModelBase
    {
        public FightTeamGridViewModel()
        { }

        protected override LabelViewModel CreateTeamInfoBottomLabelViewModel()
        {
            // The grid hands each label its fight and the name of the team it shows.
            return new Grid.TeamInfoBottomLabelViewModel();
        }

        protected override LabelViewModel CreateTeamInfoTopLabelViewModel()
        {
            return new LabelViewModel();
        }
    }
}
