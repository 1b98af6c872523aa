/*
 * Binds the fight teams page's two commands to the parent fight activity. An entrant goes to the
 * activity's EditTeam as a clone. A sportsman goes to a new EditSportsmanViewModel, shown through
 * the window service registered as editSportsmanDialog. The page holds no collections, so its
 * lifecycle overrides are empty.
 */
using System.Windows.Input;

using DevExpress.Mvvm;

using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Activities.Generic.ViewModel;
using GaldeDex.DataObjects;
using GaldeDex.DataObjects.Model;
using GaldeDex.MVVM;

namespace GaldeDex.Activities.FightTeam.ViewModel
{
    /// <summary>
    /// The teams page of a fight activity: its entrants with their sportsmen. An entrant is edited
    /// in the activity's own dialog, a sportsman in the sportsman dialog; both edit a copy that
    /// Apply writes back, and an applied dialog marks the activity modified.
    /// </summary>
    public sealed class TeamsViewModel : SubDocumentViewModel, ISubDocumentViewModel<FightActivityViewModelBase<TeamAttributeModel, SportsmanAttributeModel>>
    {
        public TeamsViewModel()
        {
            Init();
        }

        private void Init()
        {
            // Both commands refuse a null parameter, so the edit methods need no null check.
            EditTeamCommand = new DelegateCommand<ITeamModel<TeamAttributeModel, SportsmanAttributeModel>>(EditTeam, team => team != null);
            EditSportsmanCommand = new DelegateCommand<ISportsmanModel<SportsmanAttributeModel>>(EditSportsman, sportsman => sportsman != null);
        }

        public ICommand EditTeamCommand { get; private set; }

        public ICommand EditSportsmanCommand { get; private set; }

        public FightActivityViewModelBase<TeamAttributeModel, SportsmanAttributeModel> ParentViewModel
        {
            get { return ParentUntil<FightActivityViewModelBase<TeamAttributeModel, SportsmanAttributeModel>>(); }
        }

        private void EditTeam(ITeamModel<TeamAttributeModel, SportsmanAttributeModel> team)
        {
            // The clone is the edited team and the original goes by ref. The cast to
            // IFightActivityViewModel selects that interface's EditTeam and throws if the parent
            // does not implement it; the call's result is not used.
            var copy = ((ICloneable<ITeamModel<TeamAttributeModel, SportsmanAttributeModel>>)team).Clone();
            ((IFightActivityViewModel)ParentViewModel).EditTeam(copy, ref team, false);
        }

        private void EditSportsman(ISportsmanModel<SportsmanAttributeModel> sportsman)
        {
            // The dialog gets a clone as Sportsman and the original as its Parameter. Both are set
            // before Initialize, so the dialog initializes with the copy and the original already
            // in place.
            var viewModel = new EditSportsmanViewModel { Sportsman = ((ICloneable<ISportsmanModel<SportsmanAttributeModel>>)sportsman).Clone() };
            viewModel.SetParentViewModel(ParentViewModel);
            ((ISupportParameter)viewModel).Parameter = sportsman;
            viewModel.Initialize();
            // IsModified is read as soon as Show returns, and only when it is set does this page
            // raise Modified.
            GetService<IWindowService>("editSportsmanDialog").Show(viewModel);
            if (viewModel.IsModified)
                RaiseModified();
        }

        public override void ClearCollections()
        {
        }

        protected override void InternalInitialize()
        {
        }

        public override void OnDestroy()
        {
        }

        public override void Refresh()
        {
        }
    }
}
