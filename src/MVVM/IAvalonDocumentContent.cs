/*
 * Contract for a document shown in a docking layout. It combines DevExpress document content and
 * parent view model support with flags for closing, floating and selection, plus an icon and a
 * tooltip.
 */
using System.ComponentModel;
using DevExpress.Mvvm;

namespace GaldeDex.MVVM
{
    public interface IAvalonDocumentContent : IDocumentContent, ISupportParentViewModel, INotifyPropertyChanged
    {
        bool CanClose { get; set; }
        bool CanFloat { get; set; }
        string IconSource { get; set; }
        bool IsSelected { get; set; }
        object ToolTip { get; set; }

        #region Property names

        string TitlePropertyName { get; }
        string ToolTipPropertyName { get; }

        #endregion

        /// <summary>
        /// Initialize takes InvokeWithAnimationEventArgs, so it is set up with the arguments of an
        /// animated invoke.
        /// </summary>
        void Initialize(InvokeWithAnimationEventArgs args);
    }
}
