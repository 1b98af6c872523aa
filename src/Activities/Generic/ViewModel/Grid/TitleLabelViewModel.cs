/*
 * A label shape that adds nothing to LabelViewModel, because its constructor only calls an empty
 * Init.
 */
namespace GaldeDex.Activities.Generic.ViewModel.Grid
{
    #region TitleLabelViewModel

    public class TitleLabelViewModel : LabelViewModel
    {
        #region Constructor

        public TitleLabelViewModel()
        {
            Init();
        }


        private void Init()
        {
        }

        #endregion
    }

    #endregion
}
