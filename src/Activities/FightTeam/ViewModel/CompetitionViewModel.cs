/*
 * View model for a fight-team competition sub-document. Its initialize, clear, refresh and destroy
 * overrides do nothing, so it holds no state of its own and only exposes its owner as the
 * fight-team activity view model.
 */
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Activities.Generic.ViewModel;
using GaldeDex.Activities.ViewModel;
using GaldeDex.MVVM;

namespace GaldeDex.Activities.FightTeam.ViewModel
{
    public sealed class CompetitionViewModel : SubDocumentViewModel, ISubDocumentViewModel<FightTeamActivityViewModel>
    {

		public CompetitionViewModel()
		{
			Init();
		}

        private void Init()
        {
            try
            {
            }
            catch
            {
                throw;
            }
        }

		public FightTeamActivityViewModel ParentViewModel
		{
			get
			{
				// The cast throws if the owner is not a FightTeamActivityViewModel, so this view
				// model must be owned by one.
				return (FightTeamActivityViewModel)DocumentOwnerViewModel;
			}
		}

		public override void ClearCollections()
		{
			try
			{

			}
			catch
			{
				throw;
			}
		}

        protected override void InternalInitialize()
        {
            try
            {

            }
            catch
            {
                throw;
            }
        }

		public override void OnDestroy()
		{
			try
			{
			}
			catch
			{
				throw;
			}
		}

        public override void Refresh()
        {
            try
            {

            }
            catch
            {
                throw;
            }
        }
    }
}
