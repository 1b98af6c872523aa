/*
 * A path shape whose geometry string is kept in the inherited Model under the key "Data".
 */
using System.Linq;

namespace GaldeDex.Activities.Generic.ViewModel.Grid
{
    public class PathViewModel : ShapeViewModel
    {
        #region Ctor

        public PathViewModel()
        {
            Init();
        }

        private void Init()
        {
            
        }

        #endregion

        #region Props

        public string Data
        {
            get
            {
                // Searching the entries instead of indexing means the getter returns null when no
                // "Data" entry exists.
                return (string)Model.Where(kvp => kvp.Key == "Data").Select(kvp => kvp.Value).FirstOrDefault();
            }
            set
            {
                Model["Data"] = value;
            }
        }

        #endregion

    }
}
