/*
 * A sub-document view model for the attempt activity that holds no state of its own; its
 * initializer and every lifecycle override are empty, so it only exposes its parent
 * AttemptActivityViewModel.
 */
namespace GaldeDex.Activities.Attempt.ViewModel
{
    using DevExpress.Mvvm;
    using Generic.MVVM;
    using Generic.ViewModel;
    using GaldeDex.ViewModel;
    using GaldeDex.Activities.ViewModel;

    public sealed class CompetitionViewModel : SubDocumentViewModel, ISubDocumentViewModel<AttemptActivityViewModel>
    {
        public CompetitionViewModel()
        {
            Init();
        }

        void Init()
        {
        }

        /// <summary>
        /// Evaluated on each access rather than stored, so it reflects the parent chain as it
        /// stands at that moment.
        /// </summary>
        public AttemptActivityViewModel ParentViewModel => ParentUntil<AttemptActivityViewModel>();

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
