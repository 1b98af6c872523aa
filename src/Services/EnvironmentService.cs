/*
 * Works out the program's folders once, at construction, and exposes them with the command-line
 * arguments through properties whose setters are private or internal. AttributesDir is the folder
 * of the running executable, and GetUrl resolves relative names against it. LocalAppDir is a
 * per-user folder from which the local reports, update, requests and temporary folders are built,
 * while ReportsDir lies under the machine-wide common application data folder. TempDir stays unset
 * until CreateTempDir runs, and ChangeLanguage and Shutdown act on shared state: the current UI
 * culture, the saved settings and the running WPF Application.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using GaldeDex.Properties;

namespace GaldeDex.Services
{
    /// <summary>
    /// Holds the program's folder paths and command-line arguments. Construction fills Args,
    /// AttributesDir and the folders for reports, updates and requests; the other paths keep whatever their
    /// private setters assign.
    /// </summary>
    internal sealed class EnvironmentService : IEnvironmentService
    {
        /// <summary>
        /// A const, so its value is compiled into any code that reads it.
        /// </summary>
        public const string ServiceName = "EnvironmentService";

        /// <summary>
        /// Backing fields, one per property below; each is written only through its property's
        /// setter.
        /// </summary>
        private string[] args;
        private string filePath;
        private string appDir;
        private string dictionariesDir;
        private string docDir;
        private string arbitrDocDir;
        private string licensesDir;
        private string localAppDir;
        private string updateDir;
        private string requestsDir;
        private string tablesDir;
        private string tempDir;
        private string attributesDir;
        private string dataDir;
        private string templatesDir;
        private string reportsDir;
        private string localDataDir;
        private string localTemplatesDir;
        private string localReportsDir;

        /// <summary>
        /// Everything is computed here. A failure in Init, for instance if the process's main
        /// module can't be read, propagates out of the constructor and no instance is created.
        /// </summary>
        public EnvironmentService(string[] args)
        {
            Init(args);
        }

        private void Init(string[] args)
        {
            try
            {

                // MainModule.FileName is the full path of the running executable, so AttributesDir
                // is the folder holding it. This is not the current working directory, which can
                // differ when the program is started from elsewhere.
                var fileName = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
                AttributesDir = Path.GetDirectoryName(fileName);

                // The shared reports folder is the one the reports menu reads; updates and the
                // user's own reports stay in the user's local folder.
                LocalAppDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GaldeDex");
                // CommonApplicationData is one folder for every user of the machine, while
                // LocalApplicationData, used for LocalAppDir, is per user. So ReportsDir is the
                // same for all users and LocalReportsDir is not.
                ReportsDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "GaldeDex", "Reports");
                // LocalAppDir has to be assigned before this line and the next two, which build on
                // it; Path.Combine rejects a null part with ArgumentNullException.
                LocalReportsDir = Path.Combine(LocalAppDir, "Reports");
                UpdateDir = Path.Combine(LocalAppDir, "Update");
                // Request files to import and the data exported for the site wait in the requests folder.
                RequestsDir = Path.Combine(LocalAppDir, "Requests");

                // The caller's array is kept as is, not copied, so later changes to it show
                // through Args.
                Args = args;
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Each getter below returns its backing field. The catch blocks rethrow with the original
        /// stack trace, so callers see the same exceptions as without them.
        /// </summary>
        public string[] Args
        {
            get
            {
                try
                {

                    return args;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            // Private, so Args can only be set by members of this class.
            private set
            {
                try
                {
                    args = value;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public string AttributesDir
        {
            get
            {
                try
                {

                    return attributesDir;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            private set
            {
                try
                {

                    attributesDir = value;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public string FilePath
        {
            get
            {
                try
                {

                    return filePath;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            private set
            {
                try
                {
                    filePath = value;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public string AppDir
        {
            get
            {
                try
                {

                    return appDir;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            private set
            {
                try
                {
                    appDir = value;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public string DictionariesDir
        {
            get
            {
                try
                {

                    return dictionariesDir;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            private set
            {
                try
                {
                    dictionariesDir = value;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public string DocDir
        {
            get
            {
                try
                {

                    return docDir;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            private set
            {
                try
                {
                    docDir = value;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public string ArbitrDocDir
        {
            get
            {
                try
                {

                    return arbitrDocDir;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            private set
            {
                try
                {

                    arbitrDocDir = value;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public string LicensesDir
        {
            get
            {
                try
                {

                    return licensesDir;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            private set
            {
                try
                {

                    licensesDir = value;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public string UpdateDir
        {
            get
            {
                try
                {

                    return updateDir;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            // Unlike the private setters, this one is internal, so other code in the assembly can
            // change UpdateDir after construction.
            internal set
            {
                try
                {

                    updateDir = value;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public string LocalAppDir
        {
            get
            {
                try
                {

                    return localAppDir;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            private set
            {
                try
                {

                    localAppDir = value;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public string RequestsDir
        {
            get
            {
                try
                {

                    return requestsDir;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            private set
            {
                try
                {

                    requestsDir = value;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public string TablesDir
        {
            get
            {
                try
                {

                    return tablesDir;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            private set
            {
                try
                {

                    tablesDir = value;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public string TempDir
        {
            get
            {
                try
                {

                    return tempDir;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            private set
            {
                try
                {
                    tempDir = value;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public string DataDir
        {
            get
            {
                try
                {

                    return dataDir;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            private set
            {
                try
                {
                    dataDir = value;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public string TemplatesDir
        {
            get
            {
                try
                {

                    return templatesDir;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            private set
            {
                try
                {
                    templatesDir = value;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public string ReportsDir
        {
            get
            {
                try
                {

                    return reportsDir;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            // Internal like UpdateDir's setter, so code in the assembly can replace the common
            // reports path built in Init.
            internal set
            {
                try
                {

                    reportsDir = value;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public string LocalDataDir
        {
            get
            {
                try
                {

                    return localDataDir;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            private set
            {
                try
                {
                    localDataDir = value;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public string LocalTemplatesDir
        {
            get
            {
                try
                {

                    return localTemplatesDir;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            private set
            {
                try
                {

                    localTemplatesDir = value;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public string LocalReportsDir
        {
            get
            {
                try
                {

                    return localReportsDir;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            // Internal as well, so LocalReportsDir can be changed after construction without
            // changing LocalAppDir.
            internal set
            {
                try
                {
                    localReportsDir = value;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Builds a per-day folder under LocalAppDir, named Temp_ followed by the current local
        /// date as two-digit day, month and year joined by underscores. Every call on the same day
        /// returns the same path, and the next day's calls give a new one.
        /// </summary>
        public string CreateTempDir()
        {
            try
            {
                TempDir = Path.Combine(LocalAppDir, string.Format("Temp_{0}", DateTime.Now.ToString("dd_MM_yy")));
                // CreateDirectory also creates missing parent folders, such as LocalAppDir itself
                // on first use.
                if (!Directory.Exists(TempDir))
                    Directory.CreateDirectory(TempDir);

                return TempDir;
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Resolves p against the executable's folder. If p is already an absolute path,
        /// Path.Combine returns p unchanged, and Validate may still shorten it.
        /// </summary>
        public string GetUrl(string p)
        {
            try
            {
                var str = Path.Combine(AttributesDir, p);
                return Validate(str, true);
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// MyResources reads the interface texts again in the new culture, and the UICulture setting
        /// keeps the choice.
        /// </summary>
        public void ChangeLanguage(string name)
        {
            try
            {
                // An unknown name throws CultureNotFoundException here, before the UI culture or
                // the saved setting is touched, so a failed call changes nothing.
                var culture = CultureInfo.GetCultureInfo(name);
                CultureInfo.CurrentUICulture = culture;
                // culture.Name is the normalized name rather than the string passed in, e.g.
                // "en-us" is saved as "en-US".
                Settings.Default.UICulture = culture.Name;
                // Without Save the choice would last only for this run.
                Settings.Default.Save();
                // This runs after CurrentUICulture is set, so the texts read again come from the
                // new culture.
                MyResources.ResourceManager.OnPropertyChanged(null);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void Shutdown()
        {
            try
            {
                // Shutdown raises the Application's Exit event and ends the application. It must
                // be called on the thread that owns the Application.
                Application.Current.Shutdown();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// GetUrl calls this with limitSize true; with false the path is returned unchanged.
        /// </summary>
        private string Validate(string str, bool limitSize)
        {
            try
            {
                // A path of more than 103 characters is replaced by its file name directly inside
                // AttributesDir, dropping every folder between. For example, a 120-character path
                // ending in \help\page.htm becomes AttributesDir plus page.htm, while one of
                // exactly 103 characters passes unchanged.
                if (limitSize && str.Length > 103)
                {
                    return Path.Combine(AttributesDir, Path.GetFileName(str));

                }

                return str;
            }
            catch (Exception)
            {
                throw;
            }

        }
    }
}
