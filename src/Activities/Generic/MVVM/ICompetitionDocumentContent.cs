/*
 * Declares the document for a whole competition: its model, level, file, current activity and
 * modified state. It can save to its file, to a new file or to the database. Through IDBProvider
 * it also supplies the SQLite database.
 */
using System;
using GaldeDex.Data;
using GaldeDex.DataObjects.Model;
using GaldeDex.MVVM;
using DevExpress.Mvvm;
using System.ComponentModel;
using GaldeDex.DataObjects;
using GaldeDex.Services;

namespace GaldeDex.Activities.Generic.MVVM
{
    public interface ICompetitionDocumentContent : IAvalonDocumentContent, ISupportParentViewModel, INotifyPropertyChanged, IDBProvider
    {
        /// <summary>
        /// Raised through RaiseInvokeWithAnimation, which receives the event arguments from the
        /// caller.
        /// </summary>
        event InvokeWithAnimationEventHandler InvokeWithAnimation;
        
        ICompetitionModel Competition { get; }
        CompetitionType CompetitionLevel { get; set; }
        GaldeDex.Model.IDocumentFileModel DocumentFile { get; }

        IActivityDocumentContent CurrentActivity { get; }
        IEnvironmentService EnvironmentService { get; }
        bool IsModified { get; }

        /// <summary>
        /// Returns an IDisposable, so a caller can hold the deferral in a using block that ends it
        /// on dispose.
        /// </summary>
        IDisposable DeferRefreshCompetition();
        string GetFilePath();
        void RaiseInvokeWithAnimation(InvokeWithAnimationEventArgs e);
        bool Save();
        bool SaveAs();
        void SaveToDataBase();

    }
}
