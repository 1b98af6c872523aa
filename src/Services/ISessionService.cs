/*
 * Contract for logging in to the online service. It keeps email, hashed password, user names and
 * rank, the login state, a running flag and the resulting ISession. Errors are gathered per
 * attempt.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Security;
using System.Threading.Tasks;
using GaldeDex.Model;

namespace GaldeDex.Services
{
    public interface ISessionService : INotifyPropertyChanged
    {
        string Error { get; }

        /// <summary>
        /// The failures of the last login, one text each; Error joins them.
        /// </summary>
        LinkedList<string> Errors { get; }

        string Email { get; set; }

        /// <summary>
        /// HashedPassword holds the value that SendLoginAsync sends, not the plain password.
        /// </summary>
        string HashedPassword { get; set; }

        string FirstName { get; }

        string LastName { get; }

        string Full_Text { get; }

        int UserRank { get; }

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
        /// The password arrives as a SecureString, so the plain text is never held in an ordinary
        /// string.
        /// </summary>
        Task LoginAsync(string email, SecureString securePassword);

        /// <summary>
        /// Logs in with Email and HashedPassword.
        /// </summary>
        Task SendLoginAsync();

        /// <summary>
        /// Turns the SecureString into the string form that HashedPassword holds.
        /// </summary>
        string EncodePassword(SecureString securePassword);

        void Logout();
    }
}
