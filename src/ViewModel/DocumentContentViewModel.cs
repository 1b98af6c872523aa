using System.ComponentModel;
using System.Windows;
using DevExpress.Mvvm;

namespace GaldeDex.ViewModel
{
    /// <summary>
    /// Base of the dialog and page view models shown through a window service: the service asks
    /// OnClose before the window closes and calls OnDestroy after, and Close asks the owner that
    /// shows this content to close it.
    /// </summary>
    public abstract class DocumentContentViewModel : GaldeDex.MVVM.ViewModel, IDocumentContent
    {
        public IDocumentOwner DocumentOwner { get; set; }

        public string Title
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        object IDocumentContent.Title
        {
            get { return Title; }
        }

        /// <summary>
        /// True when the view model reports errors through IDataErrorInfo.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                var info = this as IDataErrorInfo;
                return info != null && !string.IsNullOrEmpty(info.Error);
            }
        }

        public void Close()
        {
            if (DocumentOwner != null)
                DocumentOwner.Close(this);
        }

        public virtual void OnClose(CancelEventArgs e)
        {
        }

        public virtual void OnDestroy()
        {
        }

        protected override void InternalInitialize()
        {
        }

        protected MessageBoxResult ShowMessageBox(string caption, string text, MessageBoxButton button, MessageBoxImage icon)
        {
            return GetService<IMessageBoxService>().Show(text, caption, button, icon);
        }

        protected void RaiseCanExecuteChanged(IDelegateCommand command)
        {
            if (command != null)
                command.RaiseCanExecuteChanged();
        }
    }
}
