using System.Windows;

using DevExpress.Mvvm;

using GaldeDex.Services;
using GaldeDex.View;
using GaldeDex.ViewModel;

namespace GaldeDex
{
    /// <summary>
    /// The program's start: registers the services and shows the main window.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            RegisterServices(e.Args);
            MainWindow = new MainWindow() { DataContext = new MainWindowViewModel() { DockManagerViewModel = new DockManagerViewModel() } };
            MainWindow.Show();
        }

        /// <summary>
        /// Registers the program's services in ServiceContainer.Default, where GetService finds them.
        /// A service registered under its ServiceName is found by that key and by its type.
        /// </summary>
        internal static void RegisterServices(string[] args)
        {
            var environmentService = new EnvironmentService(args);
            var sessionService = new SessionService();
            ServiceContainer.Default.RegisterService(EnvironmentService.ServiceName, environmentService);
            ServiceContainer.Default.RegisterService(LogService.ServiceName, new LogService());
            ServiceContainer.Default.RegisterService(SessionService.ServiceName, sessionService);
            ServiceContainer.Default.RegisterService(WebService.ServiceName, new WebService(sessionService));
            ServiceContainer.Default.RegisterService(UpdateService.ServiceName, new UpdateService(environmentService));
            ServiceContainer.Default.RegisterService(new FeedbackService(sessionService));
            ServiceContainer.Default.RegisterService(ImportService.ServiceName, new ImportService());
            ServiceContainer.Default.RegisterService(new ActivityService());
            // For the code that asks the program's services, not a view's, to show a message.
            ServiceContainer.Default.RegisterService(new DevExpress.Mvvm.UI.MessageBoxService());
        }
    }
}
