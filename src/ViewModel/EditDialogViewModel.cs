/*
 * Base for edit dialogs that binds ApplyCommand to the overridable Apply and CanApply pair and
 * resolves its log and message box services from ServiceContainer when they are read.
 */
using DevExpress.Mvvm;
using System;
using System.Windows.Input;
using GaldeDex.MVVM;
using GaldeDex.Services;

namespace GaldeDex.ViewModel
{
    public abstract class EditDialogViewModel : DocumentContentViewModel
    {
        private bool flag;

        public ICommand ApplyCommand { get; set; }

        public bool IsModified { get; protected set; }

        /// <summary>
        /// Each read looks the service up again and throws InvalidOperationException when none is
        /// registered.
        /// </summary>
        internal ILogService LogService => ServiceContainer.GetService<ILogService>() ?? throw new InvalidOperationException();

        protected IMessageBoxService MessageBoxService => ServiceContainer.GetService<IMessageBoxService>() ?? throw new InvalidOperationException();

        public EditDialogViewModel()
        {
            Init();
        }

        private void Init()
        {
            ApplyCommand = new DelegateCommand(Apply, CanApply);
        }

        protected virtual void Apply()
        {
        }

        /// <summary>
        /// Returning false keeps ApplyCommand disabled unless a subclass overrides this.
        /// </summary>
        protected virtual bool CanApply()
        {
            return false;
        }

        protected void OnModified()
        {
        }
    }
}
