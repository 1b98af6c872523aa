using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace GaldeDex.Services
{
    /// <summary>
    /// Checks for, downloads and installs app and report updates, with state flags for binding.
    /// </summary>
    public interface IUpdateService : INotifyPropertyChanged
    {
        string Error { get; }

        bool IsCheckingUpdates { get; }

        bool IsDownloading { get; }

        bool IsInstalling { get; }

        bool IsInstallingReports { get; }

        bool IsNewVersionAvailable { get; }

        bool IsRunning { get; }

        bool IsUploadingReports { get; }

        /// <summary>
        /// Progress of the current operation.
        /// </summary>
        int Progress { get; }

        #region Property names

        string IsCheckingUpdatesPropertyName { get; }

        string IsDownloadingPropertyName { get; }

        string IsInstallingPropertyName { get; }

        string IsInstallingReportsPropertyName { get; }

        string IsNewVersionAvailablePropertyName { get; }

        string IsRunningPropertyName { get; }

        string IsUploadingReportsPropertyName { get; }

        string ProgressPropertyName { get; }

        #endregion

        #region Events

        /// <summary>
        /// Raised when an update needs the app to restart.
        /// </summary>
        event EventHandler RestartRequired;

        #endregion

        Task CheckUpdates();

        /// <summary>
        /// The restart flag says whether to restart once installed.
        /// </summary>
        Task DownloadAndInstall(bool restart);

        Task DownloadAndUpdateReports();

        Task PublishReports();

        /// <summary>
        /// Returns a description of the new version.
        /// </summary>
        string GetNewVersionInfo();
    }
}
