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

        bool IsUpdateAvailable { get; }

        bool IsRunning { get; }

        bool IsUploadingReports { get; }

        /// <summary>
        /// Progress of the current operation.
        /// </summary>
        int Progress { get; }

        /// <summary>
        /// The version the web service offers, once checked.
        /// </summary>
        string OnlineVersion { get; }

        UpdateType UpdateType { get; }

        /// <summary>
        /// Report files published and failed to publish.
        /// </summary>
        int SuccessCount { get; }

        int FailedCount { get; }

        IUpdateService Instance { get; }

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

        Task CheckForUpdatesBackground();

        /// <summary>
        /// The restart flag says whether to restart once installed.
        /// </summary>
        Task DownloadAndInstall(bool restart);

        Task InstallUpdate();

        /// <summary>
        /// Downloads and starts the new version before it returns, then asks for a restart.
        /// </summary>
        void InstallUpdateSync();

        Task DownloadAndUpdateReports();

        Task PublishReports();

        /// <summary>
        /// Returns a description of the new version.
        /// </summary>
        string GetNewVersionInfo();
    }

    /// <summary>
    /// How a new version is installed.
    /// </summary>
    public enum UpdateType
    {
        Background
    }
}
