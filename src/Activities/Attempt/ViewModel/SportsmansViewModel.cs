/*
 * Gives the sportsmen page one command, which opens an entry in the parent attempt activity's team
 * dialog. The page keeps no collections of its own, so its clear, initialize, destroy and refresh
 * steps are empty.
 */
namespace GaldeDex.Activities.Attempt.ViewModel
{
    using System.Windows.Input;
    using DevExpress.Mvvm;
    using Generic.MVVM;
    using Generic.ViewModel;
    using GaldeDex.Activities.ViewModel;
    using GaldeDex.DataObjects.Model;

    /// <summary>
    /// The sportsmen page: the activity's entries with their disciplines, each opened in the
    /// sportsman dialog, where its disciplines are picked.
    /// </summary>
    public sealed class SportsmansViewModel : SubDocumentViewModel, ISubDocumentViewModel<AttemptActivityViewModel>
    {
        public SportsmansViewModel()
        {
            Init();
        }

        void Init()
        {
            // The command is enabled only for a non-null entry, so EditTeam never gets null
            // through it.
            EditTeamCommand = new DelegateCommand<ITeamModel<TeamAttributeModel, SportsmanAttributeModel>>(EditTeam, team => team != null);
        }

        public ICommand EditTeamCommand { get; private set; }

        public AttemptActivityViewModel ParentViewModel => ParentUntil<AttemptActivityViewModel>();

        void EditTeam(ITeamModel<TeamAttributeModel, SportsmanAttributeModel> team)
        {
            // The same entry is passed as the edited team and by ref as the original, not
            // read-only, with no copy made first. Anything the call hands back through ref lands
            // only in the local parameter, and its result is not used.
            ParentViewModel.EditTeam(team, ref team, false);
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
