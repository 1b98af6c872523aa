/*
 * Keeps a grid label showing the team name and discipline of one side of a fight. It listens to
 * the fight for changes to its red and blue team properties, and to the shown team for any change,
 * and each such change recomputes Text and Header through UpdateBottomInfo. The fight is loaded
 * once a parent grid view model is reported. Whenever Fight or TeamModel changes, the subscription
 * is moved from the old object to the new one.
 */
using System;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Activities.Generic.ViewModel;
using GaldeDex.Activities.Generic.ViewModel.Grid;
using GaldeDex.DataObjects.Model;

namespace GaldeDex.Activities.FightTeam.ViewModel.Grid
{
    public class TeamInfoBottomLabelViewModel : LabelViewModel
    {
        public TeamInfoBottomLabelViewModel()
        {
            this.Init();
        }

        private void Init()
        {
            // Routes the label's own notifications: a new Fight or TeamModel moves subscriptions,
            // and whenever ParentViewModel is reported and non-null, InternalInitialize loads the
            // fight.
            this.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName.Equals(nameof(Fight)))
                    this.OnFightChanged(this.Fight);
                else if (args.PropertyName.Equals(nameof(TeamModel)))
                    this.OnTeamModelChanged(this.TeamModel);
                else if (args.PropertyName.Equals(nameof(ParentViewModel)))
                    if (this.ParentViewModel != null)
                        this.InternalInitialize();
            };
        }

        /// <summary>
        ///     Parent model
        /// </summary>
        protected IFightGridViewModel ParentViewModel => this.Parent as IFightGridViewModel;

        /// <summary>
        /// The setter compares by reference and moves the PropertyChanged handler from the old team
        /// to the new one only when the object really changed, so assigning the same team again
        /// never adds a second handler.
        /// </summary>
        private ITeamModel TeamModel
        {
            get => this.teamModel;
            set
            {
                var oldTeamModel = this.teamModel;
                this.teamModel = value;
                if (!ReferenceEquals(oldTeamModel, value))
                    this.OnTeamModelChanged(oldTeamModel);
            }
        }

        private ITeamModel teamModel = null;

        /// <summary>
        /// Only a change of either side's team needs a refresh; other fight property changes are
        /// ignored here.
        /// </summary>
        private void Fight_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(IFightModel.TeamModelBlue))
                || e.PropertyName.Equals(nameof(IFightModel.TeamModelRed)))
                this.UpdateBottomInfo();
        }

        /// <summary>
        /// Any change on the shown team, such as a rename, refreshes the label.
        /// </summary>
        private void LinkedTeamModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) => this.UpdateBottomInfo();

        protected override void OnFightChanged(IFightModel oldFight)
        {
            base.OnFightChanged(oldFight);

            if (oldFight != null)
                oldFight.PropertyChanged -= this.Fight_PropertyChanged;

            if (this.Fight != null)
                this.Fight.PropertyChanged += this.Fight_PropertyChanged;

            // Refreshing here also covers a new fight that is null, which blanks the label.
            this.UpdateBottomInfo();
        }

        private void OnTeamModelChanged(ITeamModel oldTeamModel)
        {
            if (oldTeamModel != null)
                oldTeamModel.PropertyChanged -= this.LinkedTeamModel_PropertyChanged;

            if (this.TeamModel != null)
                this.TeamModel.PropertyChanged += this.LinkedTeamModel_PropertyChanged;
        }

        protected override void InternalInitialize()
        {
            // The fight comes from the grid node rather than the parent, so a label whose node
            // isn't a FightGridNode gets a null Fight and is blanked.
            if (this.ParentViewModel != null)
                this.Fight = (this.Node as FightGridNode)?.Fight;
        }

        private void UpdateBottomInfo()
        {
            if (this.Fight == null)
            {
                // Clearing TeamModel through its setter also unhooks the previous team.
                this.TeamModel = null;
                this.Text = "";
                this.Header = "";

                return;
            }

            // Index 0 shows the red team and any other index the blue one.
            this.TeamModel = this.Index == 0 ? this.Fight.TeamModelRed : this.Fight.TeamModelBlue;
            this.Text = this.TeamModel?.Name ?? "";
            // Header shows the fight's discipline name whichever side is shown.
            this.Header = this.Fight.Discipline?.Name ?? "";
        }
    }
}
