/*
 * Drives a login form: it keeps the typed email, sends credentials through ISessionService and
 * opens hyperlinks in the system's default handler. The constructor subscribes to the service's
 * PropertyChanged event so that any service change re-checks LoginCommand; OnDestroy removes that
 * handler. InternalInitialize creates the three commands, and Loaded clears stale errors and
 * prefills the email.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using GaldeDex.MVVM;
using GaldeDex.Model;
using GaldeDex.Properties;
using GaldeDex.Services;
using ICommand = System.Windows.Input.ICommand;

namespace GaldeDex.ViewModel
{
    public class SessionViewModel : DocumentContentViewModel
    {
        #region Constructor

        public SessionViewModel()
        {
            Init();
        }

        #endregion Constructor

        #region Private

        #region Methods

        private void Init()
        {
            SessionService.PropertyChanged += SessionService_PropertyChanged;
        }

        /// <summary>
        /// Clearing leftover service errors lets CanLogin succeed again when the view reloads.
        /// </summary>
        private void Loaded(EventArgs arg)
        {
            if (SessionService.Errors != null)
            {
                SessionService.Errors.Clear();
            }

            // An email the user already typed is kept; only an empty field takes the session's
            // stored email.
            Email = string.IsNullOrEmpty(Email) ? SessionService.Email : Email;
        }

        #endregion Methods

        #endregion Private

        #region Public properties

        public ICommand LoadedCommand { get; set; }

        public IDelegateCommand LoginCommand { get; set; }

        public IDelegateCommand RequestNavigateCommand { get; set; }

        public string Email { get; set; }

        public ISessionService SessionService
        {
            get { return GetService<ISessionService>(); }
        }

        #endregion Public properties

        #region Public methods

        public override void OnDestroy()
        {
            SessionService.PropertyChanged -= SessionService_PropertyChanged;
        }

        #endregion Public methods

        #region Protected methods

        /// <summary>
        /// Login is enabled only when the view model reports no errors and the service's error list
        /// is empty.
        /// </summary>
        private bool CanLogin(object arg)
        {
            var canLogin = (!HasErrors && SessionService.Errors.Count == 0);
            return canLogin;
        }

        protected override void InternalInitialize()
        {
            base.InternalInitialize();

            LoadedCommand = new DelegateCommand<EventArgs>(Loaded);
            LoginCommand = new DelegateCommand<object>(Login, CanLogin);
            // The command argument is cast to RequestNavigateEventArgs, so it has to be the
            // hyperlink's navigate event arguments.
            RequestNavigateCommand = new DelegateCommand<object>(arg => RequestNavigate((RequestNavigateEventArgs)arg));
        }

        private void Login(object arg)
        {
            SessionService.Email = Email;
            // The password comes from the IHavePassword argument and is encoded before it is
            // stored, so only the encoded form is assigned to the service.
            SessionService.HashedPassword = SessionService.EncodePassword(((IHavePassword) arg).GetPassword());

            // The outcome comes back as service property changes, which re-check the Login button
            // through the PropertyChanged handler.
            SessionService.SendLoginAsync();
        }

        #endregion Protected methods

        #region Private methods

        private void SessionService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The subscription is made in the constructor, so a change can arrive before
            // InternalInitialize has created LoginCommand.
            if (LoginCommand != null)
            {
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        private void RequestNavigate(RequestNavigateEventArgs arg)
        {
            // Links open through the operating system's default handler.
            Process.Start(new ProcessStartInfo(arg.Uri.ToString()) { UseShellExecute = true });

            // Marking the event handled stops the hyperlink from navigating on its own after the
            // shell has opened the link.
            arg.Handled = true;
        }

        #endregion Private methods
    }
}
