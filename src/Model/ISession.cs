/*
 * Contract for a user session. It has user identity, session data, expiry and a Clear step. Typed
 * settings are read by section and name and fall back to the given default. It also keeps a list
 * of competition file paths opened before.
 */
using System.ComponentModel;

namespace GaldeDex.Model
{
    public interface ISession : INotifyPropertyChanged
    {
        object Data { get; }
        string Expires { get; }
        bool IsExpiredOrEmpty { get; }
        string User { get; }
        string UserID { get; }
        string UserName { get; }

        #region Property names

        string DataPropertyName { get; }

        #endregion

        void Clear();
        /// <summary>
        /// Each getter takes the default that is returned when the setting is not present.
        /// </summary>
        bool GetBoolean(string section, string name, bool defaultValue);
        int GetInt32(string section, string name, int defaultValue);
        string GetString(string section, string name, string defaultValue);
        string[] GetStringArray(string section, string name, string[] defaultValue);

        /// <summary>
        /// Competition files open at the last start; the last one added is reopened first.
        /// </summary>
        void AddOpenedCompetitionFilePath(string filePath);
        /// <summary>
        /// RemoveOpenedCompetitionFilePath and GetOpenedCompetitionFilePath work on the same list
        /// that AddOpenedCompetitionFilePath fills.
        /// </summary>
        void RemoveOpenedCompetitionFilePath(string filePath);
        string GetOpenedCompetitionFilePath();
    }
}
