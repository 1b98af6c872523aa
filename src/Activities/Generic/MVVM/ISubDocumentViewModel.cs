using System;

namespace GaldeDex.Activities.Generic.MVVM
{
    /// <summary>
    /// A page inside an activity, with a lifecycle of Initialize, OnActivate, Refresh and
    /// OnDestroy.
    /// </summary>
    public interface ISubDocumentViewModel : DevExpress.Mvvm.ISupportParentViewModel, System.ComponentModel.INotifyPropertyChanged
    {
        event EventHandler Modified;

        /// <summary>
        /// The data item the page shows, if it shows one (an age, a discipline, a win reason).
        /// </summary>
        object DataModel { get; }

        bool CanSearch();
        /// <summary>
        /// Empties bound collections so a later Refresh can reload them.
        /// </summary>
        void ClearCollections();
        /// <summary>
        /// Closes the page: it leaves its activity's pages and is destroyed.
        /// </summary>
        void DestroyViewDocument();
        void Initialize();
        void OnActivate();
        void OnDestroy();
        void Refresh();
        void Search();
    }

    /// <summary>
    /// Typed form that fixes the parent activity type.
    /// </summary>
    public interface ISubDocumentViewModel<T> : ISubDocumentViewModel
        where T : IActivityDocumentContent
    {
        T ParentViewModel { get; }
    }

}
