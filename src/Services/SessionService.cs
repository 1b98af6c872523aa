/*
 * Logs a user in at the web service and keeps the answer both in a SessionModel and, as raw JSON,
 * in the Session setting. At construction the stored JSON is parsed back, so IsLogined and Email
 * come from the last saved answer without a request. LoginAsync sets Email and HashedPassword and
 * hands over to SendLoginAsync, which runs the request on the thread pool, then parses, stores and
 * saves the answer before raising IsLogined and Session. Errors collects failure texts that
 * SetErrors adds or clears, and Logout empties both the model and the setting.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GaldeDex.Model;
using GaldeDex.Properties;

namespace GaldeDex.Services
{
    /// <summary>
    /// Logs the user in at the web service and keeps its answer in the session model and in the
    /// Session setting, so a session that has not expired is taken up again at the next start.
    /// </summary>
    internal sealed class SessionService : BindableBase, ISessionService
    {
        public const string ServiceName = "SessionService";

        /// <summary>
        /// Property names are taken once from expressions and handed out through the *PropertyName
        /// properties, so listeners can compare PropertyChangedEventArgs without string literals.
        /// </summary>
        static readonly string ErrorPropertyNameInternal = ExpressionUtils.GetPropertyName<SessionService>(x => x.Error);
        static readonly string IsLoginedPropertyNameInternal = ExpressionUtils.GetPropertyName<SessionService>(x => x.IsLogined);
        static readonly string IsRunningPropertyNameInternal = ExpressionUtils.GetPropertyName<SessionService>(x => x.IsRunning);
        static readonly string SessionPropertyNameInternal = ExpressionUtils.GetPropertyName<SessionService>(x => x.Session);

        /// <summary>
        /// One SessionModel for the whole lifetime: login replaces its Data and logout clears it,
        /// so Session always returns the same instance.
        /// </summary>
        private readonly SessionModel session = new SessionModel();
        private readonly LinkedList<string> errors = new LinkedList<string>();

        public SessionService()
        {
            Init();
        }

        private void Init()
        {
            try
            {
                // An empty setting, as on a first start or after Logout, is not parsed, and
                // IsLogined then depends only on the model's empty state.
                if (!string.IsNullOrEmpty(Settings.Default.Session))
                    session.Data = Parse(Settings.Default.Session);

                IsLogined = !session.IsExpiredOrEmpty;
                Email = session.User;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Dates stay text, as SessionCache reads the expiry as a string.
        /// </summary>
        private static JObject Parse(string json)
        {
            return JsonConvert.DeserializeObject<JObject>(json, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
        }

        #region Properties

        public string Error
        {
            // Joins all texts with Environment.NewLine, so errors "a" and "b" read as two lines;
            // it is null, not an empty text, when there are none.
            get { return errors.Count == 0 ? null : string.Join(Environment.NewLine, errors); }
        }

        public LinkedList<string> Errors
        {
            get { return errors; }
        }

        public bool IsLogined
        {
            get { return GetProperty(() => IsLogined); }
            private set { SetProperty(() => IsLogined, value); }
        }

        public bool IsRunning
        {
            get { return GetProperty(() => IsRunning); }
            private set { SetProperty(() => IsRunning, value); }
        }

        public ISession Session
        {
            get { return session; }
        }

        public string Email
        {
            get { return GetProperty(() => Email); }
            set { SetProperty(() => Email, value); }
        }

        public string HashedPassword { get; set; }

        /// <summary>
        /// The user's profile as the web service's answer holds it.
        /// </summary>
        public string FirstName
        {
            get { return Session.GetString("profile", "firstname", string.Empty); }
        }

        public string LastName
        {
            get { return Session.GetString("profile", "lastname", string.Empty); }
        }

        public string Full_Text
        {
            // Falls back to the session's UserName, and to an empty text when that is null too.
            get { return Session.GetString("profile", "full_text", Session.UserName ?? string.Empty); }
        }

        public int UserRank
        {
            get { return Session.GetInt32("profile", "rank", 0); }
        }

        public string ErrorPropertyName
        {
            get { return ErrorPropertyNameInternal; }
        }

        public string IsLoginedPropertyName
        {
            get { return IsLoginedPropertyNameInternal; }
        }

        public string IsRunningPropertyName
        {
            get { return IsRunningPropertyNameInternal; }
        }

        public string SessionPropertyName
        {
            get { return SessionPropertyNameInternal; }
        }

        #endregion

        public Task LoginAsync(string email, SecureString securePassword)
        {
            try
            {
                Email = email;
                HashedPassword = EncodePassword(securePassword);
                return SendLoginAsync();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The password leaves the program only as its SHA-256 hash; an empty password gives an
        /// empty text, which the web service refuses.
        /// </summary>
        public string EncodePassword(SecureString securePassword)
        {
            try
            {
                // NetworkCredential turns the SecureString into a plain string so it can be
                // hashed.
                var password = new NetworkCredential(string.Empty, securePassword).Password;
                if (string.IsNullOrEmpty(password))
                    return string.Empty;

                using (var sha = SHA256.Create())
                    return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(password))).Replace("-", string.Empty).ToLowerInvariant();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Sends Email and HashedPassword; a refused or failed login leaves its text in Errors. The
        /// request runs in the background, and the changes it brings are raised on the caller's side.
        /// </summary>
        public async Task SendLoginAsync()
        {
            // Texts from an earlier attempt are cleared first, so after the call Errors holds at
            // most this attempt's failure.
            SetErrors(null);
            IsRunning = true;
            // The parameters are read from Email and HashedPassword here, before the request moves
            // to the thread pool.
            var parameters = new Dictionary<string, string> { { "email", Email }, { "password", HashedPassword } };
            try
            {
                var response = await Task.Run(() =>
                {
                    string answer;
                    Request.POST(WebService.GetUrl(Settings.Default.Host, "api/login"), parameters, WebService.UserAgent, true, out answer);
                    return answer;
                });

                // The answer is parsed before it is stored: text that is not JSON throws here,
                // goes to Errors, and leaves the saved Session setting as it was.
                session.Data = Parse(response);
                Settings.Default.Session = response;
                Settings.Default.Save();
                IsLogined = !session.IsExpiredOrEmpty;
                // Session returns the same model object, whose Data has just changed, so its
                // change has to be raised by name.
                RaisePropertyChanged(SessionPropertyNameInternal);
            }
            catch (Exception ex)
            {
                SetErrors(ex.Message);
            }
            finally
            {
                // Runs on success and failure alike, so IsRunning does not stay true after the
                // call.
                IsRunning = false;
            }
        }

        public void Logout()
        {
            try
            {
                session.Clear();
                Email = null;
                // Init skips an empty setting, so the next start comes up logged out.
                Settings.Default.Session = string.Empty;
                Settings.Default.Save();
                IsLogined = false;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Null clears the errors; a text is added to them.
        /// </summary>
        private void SetErrors(string error)
        {
            if (error == null)
                errors.Clear();
            else
                errors.AddLast(error);

            // Both the list and the joined text are raised, because the list is the same object
            // and only its content changed.
            RaisePropertyChanged(nameof(Errors));
            RaisePropertyChanged(ErrorPropertyNameInternal);
        }
    }
}
