/*
 * Checks the version the web service offers against the program's own assembly version, downloads
 * and starts the setup, and copies report files in both directions between the web service and
 * local folders. CheckUpdates, DownloadAndUpdateReports and PublishReports set their own Is* flag
 * and hand an async operation to Run, which clears Error, sets IsRunning and Progress, sends any
 * exception's message to Error and resets the flags. The setup path goes instead through
 * DownloadAndStart, which handles its own flags and Error and returns whether the setup started;
 * DownloadAndInstall and InstallUpdateSync then raise RestartRequired. Folders come from the
 * IEnvironmentService given to the constructor, and addresses from the Host and WebSite settings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using Newtonsoft.Json;
using GaldeDex.Properties;

namespace GaldeDex.Services
{
    /// <summary>
    /// Compares the program's version with the one the web service (Host setting) offers,
    /// downloads the new version's setup from the WebSite setting and starts it, and exchanges
    /// report files with the web service. Failures leave their text in Error.
    /// </summary>
    internal sealed class UpdateService : BindableBase, IUpdateService
    {
        public const string ServiceName = "UpdateService";

        /// <summary>
        /// The setup is saved under this fixed name in the update folder, so each download replaces
        /// the previous one.
        /// </summary>
        const string SetupFileName = "GaldeDexSetup.exe";

        static readonly string IsCheckingUpdatesPropertyNameInternal = ExpressionUtils.GetPropertyName<UpdateService>(x => x.IsCheckingUpdates);
        static readonly string IsDownloadingPropertyNameInternal = ExpressionUtils.GetPropertyName<UpdateService>(x => x.IsDownloading);
        static readonly string IsInstallingPropertyNameInternal = ExpressionUtils.GetPropertyName<UpdateService>(x => x.IsInstalling);
        static readonly string IsInstallingReportsPropertyNameInternal = ExpressionUtils.GetPropertyName<UpdateService>(x => x.IsInstallingReports);
        static readonly string IsNewVersionAvailablePropertyNameInternal = ExpressionUtils.GetPropertyName<UpdateService>(x => x.IsNewVersionAvailable);
        static readonly string IsRunningPropertyNameInternal = ExpressionUtils.GetPropertyName<UpdateService>(x => x.IsRunning);
        static readonly string IsUploadingReportsPropertyNameInternal = ExpressionUtils.GetPropertyName<UpdateService>(x => x.IsUploadingReports);
        static readonly string ProgressPropertyNameInternal = ExpressionUtils.GetPropertyName<UpdateService>(x => x.Progress);

        private readonly IEnvironmentService environmentService;

        public UpdateService(IEnvironmentService environmentService)
        {
            this.environmentService = environmentService;
            // Each construction makes the new object the static Instance, replacing any earlier
            // one.
            Instance = this;
        }

        /// <summary>
        /// The one update service the program made.
        /// </summary>
        public static UpdateService Instance { get; private set; }

        public event EventHandler RestartRequired;

        #region Properties

        public string Error
        {
            get { return GetProperty(() => Error); }
            private set { SetProperty(() => Error, value); }
        }

        public bool IsCheckingUpdates
        {
            get { return GetProperty(() => IsCheckingUpdates); }
            private set { SetProperty(() => IsCheckingUpdates, value); }
        }

        public bool IsDownloading
        {
            get { return GetProperty(() => IsDownloading); }
            private set { SetProperty(() => IsDownloading, value); }
        }

        public bool IsInstalling
        {
            get { return GetProperty(() => IsInstalling); }
            private set { SetProperty(() => IsInstalling, value); }
        }

        public bool IsInstallingReports
        {
            get { return GetProperty(() => IsInstallingReports); }
            private set { SetProperty(() => IsInstallingReports, value); }
        }

        public bool IsNewVersionAvailable
        {
            get { return GetProperty(() => IsNewVersionAvailable); }
            // IsUpdateAvailable only mirrors this flag, so its change is raised from the setter's
            // callback, which runs when the value actually changes.
            private set { SetProperty(() => IsNewVersionAvailable, value, () => RaisePropertyChanged(() => IsUpdateAvailable)); }
        }

        public bool IsUpdateAvailable
        {
            get { return IsNewVersionAvailable; }
        }

        public bool IsRunning
        {
            get { return GetProperty(() => IsRunning); }
            private set { SetProperty(() => IsRunning, value); }
        }

        public bool IsUploadingReports
        {
            get { return GetProperty(() => IsUploadingReports); }
            private set { SetProperty(() => IsUploadingReports, value); }
        }

        public int Progress
        {
            get { return GetProperty(() => Progress); }
            private set { SetProperty(() => Progress, value); }
        }

        public string OnlineVersion
        {
            get { return GetProperty(() => OnlineVersion); }
            private set { SetProperty(() => OnlineVersion, value); }
        }

        public UpdateType UpdateType
        {
            // Always Background, whatever the other state is.
            get { return UpdateType.Background; }
        }

        public int SuccessCount
        {
            get { return GetProperty(() => SuccessCount); }
            private set { SetProperty(() => SuccessCount, value); }
        }

        public int FailedCount
        {
            get { return GetProperty(() => FailedCount); }
            private set { SetProperty(() => FailedCount, value); }
        }

        IUpdateService IUpdateService.Instance
        {
            get { return Instance; }
        }

        public string IsCheckingUpdatesPropertyName
        {
            get { return IsCheckingUpdatesPropertyNameInternal; }
        }

        public string IsDownloadingPropertyName
        {
            get { return IsDownloadingPropertyNameInternal; }
        }

        public string IsInstallingPropertyName
        {
            get { return IsInstallingPropertyNameInternal; }
        }

        public string IsInstallingReportsPropertyName
        {
            get { return IsInstallingReportsPropertyNameInternal; }
        }

        public string IsNewVersionAvailablePropertyName
        {
            get { return IsNewVersionAvailablePropertyNameInternal; }
        }

        public string IsRunningPropertyName
        {
            get { return IsRunningPropertyNameInternal; }
        }

        public string IsUploadingReportsPropertyName
        {
            get { return IsUploadingReportsPropertyNameInternal; }
        }

        public string ProgressPropertyName
        {
            get { return ProgressPropertyNameInternal; }
        }

        #endregion

        public Task CheckUpdates()
        {
            try
            {
                // Run does not set the operation's own flag, so it is set here before the call,
                // and Run's finally clears it.
                IsCheckingUpdates = true;
                return Run(async () =>
                {
                    // Trim drops white space around the answer before the text is parsed as a
                    // Version.
                    OnlineVersion = (await Task.Run(() => Get("api/version"))).Trim();
                    IsNewVersionAvailable = new Version(OnlineVersion) > typeof(UpdateService).Assembly.GetName().Version;
                });
            }
            catch (Exception)
            {
                throw;
            }
        }

        public Task CheckForUpdatesBackground()
        {
            return CheckUpdates();
        }

        /// <summary>
        /// RestartRequired is raised on the caller's side once the setup has started.
        /// </summary>
        public async Task DownloadAndInstall(bool restart)
        {
            // DownloadAndStart runs on the thread pool, so the flags and Progress it sets are
            // raised from there; RestartRequired follows only when the setup started and restart
            // was asked for.
            if (await Task.Run(() => DownloadAndStart()) && restart)
                RestartRequired?.Invoke(this, EventArgs.Empty);
        }

        public Task InstallUpdate()
        {
            return DownloadAndInstall(true);
        }

        public void InstallUpdateSync()
        {
            // Works like DownloadAndInstall(true), but on the calling thread, which waits for the
            // whole download.
            if (DownloadAndStart())
                RestartRequired?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Puts every report file the web service holds into the reports folder, under the same
        /// relative path.
        /// </summary>
        public Task DownloadAndUpdateReports()
        {
            try
            {
                IsInstallingReports = true;
                return Run(async () =>
                {
                    // The list is fetched from the Host address, while each file is fetched from
                    // the WebSite address.
                    var names = JsonConvert.DeserializeObject<List<string>>(await Task.Run(() => Get("api/reports")));
                    for (var i = 0; i < names.Count; i++)
                    {
                        var path = Path.Combine(environmentService.ReportsDir, names[i]);
                        var url = WebService.GetUrl(Settings.Default.WebSite, "files/reports?name=" + Uri.EscapeDataString(names[i]));
                        // A name may include sub-folders, so the target folder is created before
                        // each download.
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        await Task.Run(() => Download(url, path));
                        // Integer percent after each file: with three names it steps 33, 66, 100;
                        // an empty list skips the loop and leaves Progress at 0.
                        Progress = 100 * (i + 1) / names.Count;
                    }
                });
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Uploads every file of the user's reports folder under its relative path; each upload
        /// counts in SuccessCount or FailedCount.
        /// </summary>
        public Task PublishReports()
        {
            try
            {
                IsUploadingReports = true;
                return Run(async () =>
                {
                    // Takes every file under the folder at any depth; a missing folder throws and
                    // ends in Error.
                    var files = Directory.GetFiles(environmentService.LocalReportsDir, "*", SearchOption.AllDirectories);
                    for (var i = 0; i < files.Length; i++)
                    {
                        var file = files[i];
                        // Paths are sent with forward slashes, so a file a\b.repx under the folder
                        // is named "a/b.repx", and escaping turns that into "a%2Fb.repx" in the
                        // address.
                        var name = Path.GetRelativePath(environmentService.LocalReportsDir, file).Replace('\\', '/');
                        var url = WebService.GetUrl(Settings.Default.Host, "api/reports?name=" + Uri.EscapeDataString(name));
                        // A false result counts as failed and the loop goes on, while an exception
                        // ends the loop and goes to Error. Nothing here resets the counters, so
                        // they add up across calls.
                        if (await Task.Run(() => Request.POST(url, null, WebService.UserAgent, false, file, reader => reader.ReadToEnd())))
                            SuccessCount++;
                        else
                            FailedCount++;
                        Progress = 100 * (i + 1) / files.Length;
                    }
                });
            }
            catch (Exception)
            {
                throw;
            }
        }

        public string GetNewVersionInfo()
        {
            // Null unless the last check found a newer version.
            return IsNewVersionAvailable ? OnlineVersion : null;
        }

        /// <summary>
        /// Downloads the setup into the update folder and starts it; false when either fails.
        /// </summary>
        private bool DownloadAndStart()
        {
            Error = null;
            // Assigns right to left, so IsDownloading is raised before IsRunning.
            IsRunning = IsDownloading = true;
            Progress = 0;
            try
            {
                Directory.CreateDirectory(environmentService.UpdateDir);
                var setup = Path.Combine(environmentService.UpdateDir, SetupFileName);
                Download(WebService.GetUrl(Settings.Default.WebSite, "files/setup"), setup);
                // Progress jumps from 0 to 100, as the download reports no steps of its own.
                Progress = 100;
                IsDownloading = false;

                IsInstalling = true;
                // UseShellExecute lets the system start the executable as a separate program, and
                // this process does not wait for it.
                Process.Start(new ProcessStartInfo(setup) { UseShellExecute = true });
                return true;
            }
            catch (Exception ex)
            {
                Error = ex.Message;
                return false;
            }
            finally
            {
                // On success the flags drop right after the setup has started, so IsInstalling is
                // true only while Process.Start runs.
                IsRunning = IsDownloading = IsInstalling = false;
            }
        }

        private static string Get(string path)
        {
            string response;
            Request.GET(WebService.GetUrl(Settings.Default.Host, path), null, WebService.UserAgent, true, out response);
            return response;
        }

        private static void Download(string url, string path)
        {
            // The response stream is copied straight into the file, which File.Create creates or
            // truncates.
            Request.GET(url, null, WebService.UserAgent, true, reader =>
            {
                using (var file = File.Create(path))
                    reader.BaseStream.CopyTo(file);
            });
        }

        /// <summary>
        /// Runs an operation with IsRunning set; its requests go to the background, its failure
        /// goes to Error, and the Is* flags drop back when it ends.
        /// </summary>
        private async Task Run(Func<Task> operation)
        {
            // This part runs synchronously on the caller before the first await, so Error,
            // IsRunning and Progress change at once.
            Error = null;
            IsRunning = true;
            Progress = 0;
            try
            {
                await operation();
            }
            catch (Exception ex)
            {
                Error = ex.Message;
            }
            finally
            {
                // All three operation flags drop, whichever one started this run.
                IsCheckingUpdates = IsInstallingReports = IsUploadingReports = IsRunning = false;
            }
        }
    }
}
