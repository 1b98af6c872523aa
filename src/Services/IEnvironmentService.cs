namespace GaldeDex.Services
{
    /// <summary>
    /// Directory paths used by the app.
    /// </summary>
    public interface IEnvironmentService
    {
        string LocalReportsDir { get; }
        string LocalTemplatesDir { get; }
        string AttributesDir { get; }
        string DictionariesDir { get; }
        string DocDir { get; }
        string ArbitrDocDir { get; }
        string FilePath { get; }
        string LicensesDir { get; }
        string ReportsDir { get; }        
        string RequestsDir { get; }
        string TablesDir { get; }
        string TempDir { get; }
        string TemplatesDir { get; }
        string UpdateDir { get; }

        /// <summary>
        /// Creates a new temporary directory and returns its path.
        /// </summary>
        string CreateTempDir();
        string GetUrl(string p);

        /// <summary>
        /// Switches the interface language to the culture of that name and keeps it for the next
        /// start.
        /// </summary>
        void ChangeLanguage(string name);

        /// <summary>
        /// Ends the program.
        /// </summary>
        void Shutdown();
    }
}
