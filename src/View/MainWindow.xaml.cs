using System.Windows.Input;
using GaldeDex.MVVM;

namespace GaldeDex.View
{
    /// <summary>
    /// The main window. Its Loaded, ContentRendered, Closing and Closed events run the matching commands of its view model.
    /// </summary>
    public partial class MainWindow : DxWindow
    {
        public MainWindow()
        {
            InitializeComponent();
            Loaded += (s, e) => Execute("LoadedCommand", e);
            ContentRendered += (s, e) => Execute("ContentRenderedCommand", e);
            Closing += (s, e) => Execute("ClosingCommand", e);
            Closed += (s, e) => Execute("ClosedCommand", e);
        }

        private void Execute(string commandName, object parameter)
        {
            var command = DataContext?.GetType().GetProperty(commandName)?.GetValue(DataContext) as ICommand;
            if (command != null && command.CanExecute(parameter))
                command.Execute(parameter);
        }
    }
}
