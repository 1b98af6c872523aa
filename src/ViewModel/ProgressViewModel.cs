/*
 * Holds the bindable state of a progress display: a range, a current value and a caption, plus
 * commands for closing and content-rendered events. Init and InternalInitialize add nothing beyond
 * the base class, so the owner of the view model sets every value.
 */
using System.Windows.Input;
using GaldeDex.MVVM;

namespace GaldeDex.ViewModel
{
    public sealed class ProgressViewModel : DocumentContentViewModel
    {
        #region Constructor

        public ProgressViewModel()
        {
            Init();
        }

        #endregion Constructor

        #region Private

        #region Methods

        private void Init()
        {
        }

        #endregion Methods

        #endregion Private

        #region Public properties

        public ICommand ClosingCommand { get; set; }

        public ICommand ContentRenderedCommand { get; set; }

        /// <summary>
        /// The value is not clamped, so nothing here keeps it between Minimum and Maximum.
        /// </summary>
        public double Maximum { get; set; }

        public double Minimum { get; set; }

        public string Text { get; set; }

        public double Value { get; set; }

        #endregion Public properties

        #region Protected methods

        protected override void InternalInitialize()
        {
            base.InternalInitialize();
        }

        #endregion Protected methods
    }
}
