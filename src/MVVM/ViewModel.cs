using System;
using System.Diagnostics;
using System.Windows;
using DevExpress.Mvvm;

namespace GaldeDex.MVVM {
    /// <summary>
    /// Base for view models: callers run Initialize once after construction and Dispose when the
    /// view model is dropped.
    /// </summary>
    public abstract class ViewModel : ViewModelBase, IDisposable
    {
        event EventHandler onDisposed;
        string displayName;
        bool isDisposed;
        bool isInitialized;

        public ViewModel()
        {
        }

        #region Public Events

        public event EventHandler Disposed
        {
            add { onDisposed += value; }
            remove { onDisposed -= value; }
        }
        #endregion

        #region Public properties

        public virtual string DisplayName
        {
            get { return displayName; }
            protected set { displayName = value; }
        }

        public bool IsInDebugMode
        {
            get
            {
                return IsInDesignMode || Debugger.IsAttached;
            }
        }

        public bool IsDisposed
        {
            get { return isDisposed; }
            private set { isDisposed = value; }
        }

        public bool IsInitialized
        {
            get { return isInitialized; }
            private set { isInitialized = value; }
        }
        #endregion
        
        #region Public methods
        /// <summary>
        /// Runs OnDispose before IsDisposed is set, so overrides still see IsDisposed false; the
        /// Disposed event fires last. Nothing stops a second call, so overrides and subscribers run
        /// again.
        /// </summary>
        public void Dispose()
        {
            OnDispose();
            IsDisposed = true;
            if (onDisposed != null)
                onDisposed(this, EventArgs.Empty);
        }

        /// <summary>
        /// PreInit always runs before InternalInitialize, and IsInitialized turns true only if both
        /// return without throwing. Calling it twice runs both again.
        /// </summary>
        public void Initialize()
        {
            PreInit();
            InternalInitialize();
            IsInitialized = true;
        }
        #endregion

        #region Open Methods
        protected virtual void OnDispose(){}
        protected virtual void PreInit() {}
        protected abstract void InternalInitialize();
        #endregion
    }
}
