using System.Windows;

using DevExpress.Mvvm;

using GaldeDex.Services;
using GaldeDex.View;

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
            MainWindow = new MainWindow();
            MainWindow.Show();
        }

        /// <summary>
        /// Registers the program's services in ServiceContainer.Default, where GetService finds them.
        /// </summary>
        internal static void RegisterServices(string[] args)
        {
            ServiceContainer.Default.RegisterService(new EnvironmentService(args));
            ServiceContainer.Default.RegisterService(new LogService());
            ServiceContainer.Default.RegisterService(new ActivityService());
        }
    }
}
