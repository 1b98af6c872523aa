using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;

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
        readonly List<object> models = new List<object>();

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

        /// <summary>
        /// The view model this one was handed to (its ParentViewModel), e.g. the activity that
        /// opened a dialog or holds a tab.
        /// </summary>
        public object DocumentOwnerViewModel
        {
            get { return ((ISupportParentViewModel)this).ParentViewModel; }
        }
        #endregion

        #region Protected members
        protected object InternalThis
        {
            get { return this; }
        }

        protected T InternalGetPropertyValue<T>(string propertyName)
        {
            return GetValue<T>(propertyName);
        }

        protected void InternalSetPropertyValue<T>(string propertyName, T value)
        {
            SetValue(value, propertyName);
        }

        protected T GetValue<T>(Expression<Func<T>> expression)
        {
            return GetProperty(expression);
        }

        protected bool SetValue<T>(T value, Expression<Func<T>> expression)
        {
            return SetProperty(expression, value);
        }

        /// <summary>
        /// The callback gets the old value and runs only when the value changed.
        /// </summary>
        protected bool SetValue<T>(T value, Expression<Func<T>> expression, Action<T> changedCallback)
        {
            return SetProperty(expression, value, changedCallback);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// The nearest view model of type T up the parent chain, or null.
        /// </summary>
        public T ParentUntil<T>() where T : class
        {
            return this.GetParentViewModel<T>();
        }

        protected T ParentAs<T>() where T : class
        {
            return DocumentOwnerViewModel as T;
        }

        /// <summary>
        /// The model of type T given to AddModelTo, or null.
        /// </summary>
        protected T FindModel<T>() where T : class
        {
            return models.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Keeps one model per type: a new one replaces the one held for T.
        /// </summary>
        protected void AddModelTo<T>(T model) where T : class
        {
            models.RemoveAll(m => m is T);
            if (model != null)
                models.Add(model);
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
