/*
 * Abstract base for searchable items with change notification through DevExpress BindableBase.
 * Subclasses define matching and setup, and Initialize runs that setup before raising
 * IsInitialized.
 */
using DevExpress.Mvvm;
using GaldeDex.MVVM;
using GaldeDex;


namespace GaldeDex.Model
{
    public abstract class SearchItem : BindableBase, ISearchItem
    {
        bool isInitialized = false;
        public bool IsInitialized
        {
            get { return isInitialized; }
            private set
            {
                SetProperty<bool>(ref isInitialized, value, () => IsInitialized);
            }
        }
        string title;
        public string Title
        {
            get { return title; }
            set { SetProperty<string>(ref title, value, () => Title); }
        }


        #region Constructor
        public SearchItem()
        {

        }
        #endregion Constructor

        ~SearchItem()
        {
        }

 
        /// <summary>
        /// Subclasses report whether the input matches, and its weight through the out parameter,
        /// using the caller's delegate.
        /// </summary>
        public abstract bool IsMatching(IsMatchingDelegate match, string inputValue, out int weight);
  
        public void Initialize()
        {
            InternalInitialize();
            // Set only after the subclass setup returns, so an exception there leaves it false.
            IsInitialized = true;
        }
        protected abstract void InternalInitialize();
    }
}
