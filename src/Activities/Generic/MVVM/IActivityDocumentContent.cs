/*
 * Declares the view model of one activity's document. It holds the activity model, its parent
 * competition document, and observable menus for directories, reports and tools. It also holds
 * commands for importing, exporting, refreshing and searching, and the log, message box and
 * session services. A Modified event signals changes, and Save and InitializeReports are its
 * explicit operations.
 */
using DevExpress.Mvvm;
using System;
using System.ComponentModel;
using System.Windows.Input;
using GaldeDex.DataObjects.Model;
using GaldeDex.DataObjects;
using GaldeDex.MVVM;
using System.Collections.ObjectModel;
using GaldeDex.Activities.Generic.Model;


namespace GaldeDex.Activities.Generic.MVVM
{
    public interface IActivityDocumentContent : IAvalonDocumentContent, ISupportParentViewModel, INotifyPropertyChanged
    {
        event EventHandler Modified;

        IActivityModel Activity { get; }
        ObservableCollection<IMenuItem> Directories { get; }
        /// <summary>
        /// Links back to the competition document that holds this activity; that document's
        /// CurrentActivity is typed as this interface.
        /// </summary>
        ICompetitionDocumentContent Document { get; }
        ICommand ExportDataSiteCommand { get; }
        ICommand ExportFilesSiteCommand { get; }
        ICommand ImportFileCommand { get; }
        ICommand ImportSiteCommand { get; }
        ICommand RefreshCommand { get; }
        ObservableCollection<IMenuItem> Reports { get; }
        ICommand SearchCommand { get; }
        bool ShowHeader { get; }
        ObservableCollection<IMenuItem> Tools { get; }

        Services.ILogService LogService { get; }
        IMessageBoxService MessageBoxService { get; }
        Services.ISessionService SessionService { get; }

        void InitializeReports();
        void Save();
    }
}
