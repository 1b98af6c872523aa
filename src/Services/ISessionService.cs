using System.ComponentModel;
using System.Security;
using System.Threading.Tasks;
using GaldeDex.Model;

namespace GaldeDex.Services
{
    /// <summary>
    /// Logs a user in and exposes the session and its state for binding.
    /// </summary>
    public interface ISessionService : INotifyPropertyChanged
    {
        string Error { get; }

        bool IsLogined { get; }

        bool IsRunning { get; }

        ISession Session { get; }

        #region Property Names

        string ErrorPropertyName { get; }

        string IsLoginedPropertyName { get; }

        string IsRunningPropertyName { get; }

        string SessionPropertyName { get; }

        #endregion

        /// <summary>
        /// Logs in asynchronously; the password is passed as a SecureString.
        /// </summary>
        Task LoginAsync(string email, SecureString securePassword);
    }
}
