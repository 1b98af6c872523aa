/*
 * Gives the start page empty overrides of the document hooks. Both capability checks answer false,
 * the two object factories return null and the grouping key is an empty string, so the save,
 * refresh, search and show-teams requests do nothing here.
 */
using GaldeDex.DataObjects.Json.Put;

namespace GaldeDex.Activities.ViewModel
{
    /// <summary>
    /// The start page has no competition data: nothing to refresh, search, save or export.
    /// </summary>
    public partial class StartPageViewModel
    {
        private void Init()
        {
        }

        protected override bool CanRefresh()
        {
            return false;
        }

        protected override bool CanSearch()
        {
            return false;
        }

        protected override void CollectData(CompetitionObject comp)
        {
        }

        /// <summary>
        /// Null rather than an empty object, as the page has no activity to describe.
        /// </summary>
        protected override ActivityObject CreateActivityObject()
        {
            return null;
        }

        protected override DictionaryObject CreateDictionaryObject()
        {
            return null;
        }

        protected override string GetGroupingBy()
        {
            return string.Empty;
        }

        protected override void InternalInitialize(InvokeWithAnimationEventArgs args)
        {
        }

        protected override void Refresh()
        {
        }

        protected override void RefreshAll()
        {
        }

        /// <summary>
        /// Public and empty: a save request on this page writes nothing.
        /// </summary>
        public override void Save()
        {
        }

        protected override void Search()
        {
        }

        protected override void ShowTeams()
        {
        }
    }
}
