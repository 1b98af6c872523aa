/*
 * A sub-document view model inside the fight activity. Its lifecycle overrides for init, clear,
 * initialize, destroy and refresh all do nothing. Its only working member is ParentViewModel,
 * which walks up the parent chain again on every read.
 */
using GaldeDex.Activities.Generic;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Activities.Generic.ViewModel;
using GaldeDex.Activities.ViewModel;
using GaldeDex.DataObjects.Model;

namespace GaldeDex.Activities.Fight.ViewModel
{
    public sealed class CompetitionViewModel : SubDocumentViewModel, ISubDocumentViewModel<FightActivityViewModel>
    {
        public CompetitionViewModel()
        {
            Init();
        }

        private void Init()
        {
        }

        /// <summary>
        /// The nearest FightActivityViewModel up the parent chain, or null.
        /// </summary>
        public FightActivityViewModel ParentViewModel
        {
            get { return ParentUntil<FightActivityViewModel>(); }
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
            // Refresh returns at once, so a refresh request leaves this view model unchanged.
            return;
        }
    }
}
