/*
 * A grid label view model that tracks the blue team of the current fight and listens to it.
 * OnFightChanged moves its fight handler from the old fight to the new one, then re-resolves the
 * team. Team1 or Team2 changes on the fight re-resolve it again, and so do Logo changes on the
 * linked team. Resolution goes through UpdateBottomInfo, which does nothing while no fight is set,
 * so TeamModel then keeps its previous value.
 */
using System.ComponentModel;
using System.Linq;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Activities.Generic.ViewModel.Grid;
using GaldeDex.DataObjects.Model;

namespace GaldeDex.Activities.Fight.ViewModel.Grid
{
    public class TeamInfoBottomLabelViewModel : LabelViewModel
    {
        public TeamInfoBottomLabelViewModel()
        {
            Init();
        }
        private void Init()
        {
        }

        protected IFightGridViewModel ParentViewModel
        {
            get { return Parent as IFightGridViewModel; }
        }

        private ITeamModel TeamModel { get; set; }

        private void Fight_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Fight == null) return;
            switch (e.PropertyName)
            {
                case "Team1":
                case "Team2":
                    OnTeamModelChanged(TeamModel);
                    break;
            }
        }

        private void LinkedTeamModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Fight == null) return;
            switch (e.PropertyName)
            {
                case "Logo":
                    UpdateBottomInfo();
                    break;
            }
        }

        protected override void OnFightChanged(IFightModel oldFight)
        {
            base.OnFightChanged(oldFight);
            // The handler is moved from the previous fight to the current one, so only the current
            // fight's Team1 and Team2 changes reach this label.
            if (oldFight != null)
            {
                oldFight.PropertyChanged -= Fight_PropertyChanged;
            }
            if (Fight != null)
            {
                Fight.PropertyChanged += Fight_PropertyChanged;
            }
            // Passing null re-resolves the team for the new fight and re-hooks the team handler.
            OnTeamModelChanged(null);
        }

        /// <summary>
        /// The team handler is removed before UpdateBottomInfo reassigns TeamModel and added after
        /// it. This way the handler ends up on the team TeamModel now refers to, not left on the
        /// previous one.
        /// </summary>
        private void OnTeamModelChanged(ITeamModel oldTeamModel)
        {
            if (TeamModel != null)
            {
                TeamModel.PropertyChanged -= LinkedTeamModel_PropertyChanged;
            }
            UpdateBottomInfo();
            if (TeamModel != null)
            {
                TeamModel.PropertyChanged += LinkedTeamModel_PropertyChanged;
            }
        }

        protected override void InternalInitialize()
        {
        }

        private void UpdateBottomInfo()
        {
            // Without a fight, TeamModel is left as it was, so the unhook and re-hook in
            // OnTeamModelChanged act on the same team.
            if (Fight == null) return;
            // The bottom label always shows the blue team, whatever slot it sits in.
            TeamModel = Fight.TeamModelBlue;
        }
    }
}
