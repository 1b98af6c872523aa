/*
 * View model whose constructor adds an Init call to the base setup.
 */
using GaldeDex.Activities.Generic.ViewModel;

namespace GaldeDex.Activities.ViewModel
{
    public partial class StartPageViewModel : ActivityViewModel
    {
        public StartPageViewModel()
            : base()
        {
            // Runs after the base constructor, so base state is ready.
            Init();
        }
    }
}
