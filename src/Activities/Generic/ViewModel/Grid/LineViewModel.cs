/*
 * Exposes the end points of a line shape as X1, Y1, X2 and Y2. Each one is read from and written
 * to the inherited Model store under the key of the same name, so the view model keeps no
 * coordinates of its own.
 */
namespace GaldeDex.Activities.Generic.ViewModel.Grid
{
    public class LineViewModel : ShapeViewModel
    {
        #region Ctor

        /// <summary>
        /// Init is empty, so construction adds nothing beyond the base ShapeViewModel setup.
        /// </summary>
        public LineViewModel()
        {
            Init();
        }

        private void Init()
        {
            
        }

        #endregion

        #region Props

        public double X1
        {
            get
            {
                return (double)Model["X1"];
            }
            set
            {
                Model["X1"] = value;
            }
        }

        public double X2
        {
            get
            {
                return (double)Model["X2"];
            }
            set
            {
                Model["X2"] = value;
            }
        }


        public double Y1
        {
            get
            {
                return (double)Model["Y1"];
            }
            set
            {
                Model["Y1"] = value;
            }
        }

        public double Y2
        {
            get
            {
                return (double)Model["Y2"];
            }
            set
            {
                Model["Y2"] = value;
            }
        }

        #endregion

    }
}
