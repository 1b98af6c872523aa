/*
 * Contract for the view model that manages the open competition documents. It tracks the active
 * document and all opened files, and closes one or all of them. It also tells whether a file path
 * is already open.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using DevExpress.Mvvm;
using GaldeDex.Activities.Generic.MVVM;

namespace GaldeDex.MVVM
{
    public interface IDockManagerViewModel : ISupportParentViewModel, INotifyPropertyChanged
    {
        ICompetitionDocumentContent ActiveDocument { get; set; }
        ObservableCollection<ICompetitionDocumentContent> OpenedFiles { get; }
        object Title { get; }

        #region Property names

        string TitlePropertyName { get; }

        #endregion

        void Close(ICompetitionDocumentContent document);

        /// <summary>
        /// CloseAll takes CancelEventArgs, so closing can be cancelled by setting its Cancel flag.
        /// </summary>
        void CloseAll(CancelEventArgs e);

        /// <summary>
        /// Returns a bool for the given path instead of the document itself.
        /// </summary>
        bool FindDocument(string filePath);
    }
}
