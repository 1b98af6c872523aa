/*
 * A rectangle shape whose fill string is kept in the inherited Model under the key "Fill".
 */
using System.Linq;

namespace GaldeDex.Activities.Generic.ViewModel.Grid
{
    public class RectViewModel : ShapeViewModel
    {
        #region Ctor

        public RectViewModel()
        {
            Init();
        }

        private void Init()
        {
            
        }

        #endregion

        #region Props

        public string Fill
        {
            get
            {
                // Searching the entries instead of indexing means the getter returns null when no
                // "Fill" entry exists.
                return (string)Model.Where(kvp => kvp.Key == "Fill").Select(kvp => kvp.Value).FirstOrDefault();
            }
            set
            {
                Model["Fill"] = value;
            }
        }

        #endregion

    }
}
