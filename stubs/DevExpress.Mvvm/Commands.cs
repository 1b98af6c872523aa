// Stand-in for the DevExpress MVVM library: DelegateCommand, written from GaldeDex's callers.
using System;
using System.Windows.Input;

namespace DevExpress.Mvvm
{
    public interface IDelegateCommand : ICommand
    {
        void RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Runs an action; CanExecuteChanged fires on RaiseCanExecuteChanged and whenever WPF's
    /// CommandManager requeries.
    /// </summary>
    public class DelegateCommand<T> : IDelegateCommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;
        private EventHandler canExecuteChanged;

        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, null) { }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            execute = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            canExecute = canExecuteMethod;
        }

        /// <summary>
        /// Every handler added here is always also hooked to CommandManager.RequerySuggested in
        /// this stub, while the library's DelegateCommand takes a useCommandManager argument that
        /// can leave that link out.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                canExecuteChanged += value;
                Requery(value, true);
            }
            remove
            {
                canExecuteChanged -= value;
                Requery(value, false);
            }
        }

        // Kept apart so that where WPF is absent (tests on Linux) only the requery link is lost.
        private static void Requery(EventHandler handler, bool add)
        {
            try { RequeryCore(handler, add); }
            catch (System.IO.FileNotFoundException) { }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void RequeryCore(EventHandler handler, bool add)
        {
            if (add) CommandManager.RequerySuggested += handler;
            else CommandManager.RequerySuggested -= handler;
        }

        public bool CanExecute(T parameter) => canExecute == null || canExecute(parameter);

        public void Execute(T parameter)
        {
            if (CanExecute(parameter)) execute(parameter);
        }

        bool ICommand.CanExecute(object parameter) => CanExecute(Convert(parameter));

        void ICommand.Execute(object parameter) => Execute(Convert(parameter));

        public void RaiseCanExecuteChanged()
        {
            canExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        private static T Convert(object parameter)
        {
            if (parameter == null) return default(T);
            if (parameter is T typed) return typed;
            Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)System.Convert.ChangeType(parameter, target, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action executeMethod)
            : this(executeMethod, null) { }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
            : base(_ => executeMethod(), canExecuteMethod == null ? (Func<object, bool>)null : _ => canExecuteMethod())
        {
            if (executeMethod == null) throw new ArgumentNullException(nameof(executeMethod));
        }
    }
}
