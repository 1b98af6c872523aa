using System;
using System.Windows;

namespace GaldeDex.Activities.Generic.ViewModel.Grid
{
    #region LabelViewModel

    /// <summary>
    /// A text shape of the bracket: the team names over and under a fight's box, round titles and
    /// fight numbers.
    /// </summary>
    public class LabelViewModel : ShapeViewModel
    {
        #region Properties

        public string Text
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public string Header
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public string HeaderLine2
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public double FontSize
        {
            get; set;
        }

        public FontWeight FontWeight
        {
            get; set;
        }

        public string XAlign
        {
            get; set;
        }

        public string YAlign
        {
            get; set;
        }

        /// <summary>
        /// 0 for the label under the box, 1 for the one over it.
        /// </summary>
        public int Index
        {
            get; set;
        }

        public Action MouseDoubleClickAction
        {
            get; set;
        }

        #endregion
    }

    #endregion
}
