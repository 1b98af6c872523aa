/*
 * Collects a name, email and message and sends them as feedback through IFeedbackService, then
 * reports the outcome. Name and Email are stored on the service itself, and the constructor
 * prefills them from ISessionService. InternalInitialize creates SendCommand and subscribes to the
 * service's PropertyChanged event; OnDestroy removes that handler. Validation runs through
 * IDataErrorInfo, which calls the service's ValidateForSend on each field query and refreshes the
 * command's enabled state. Send starts an asynchronous send, and its result comes back as a change
 * to Errors, which the handler turns into a message box.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using GaldeDex.Model;
using GaldeDex.MVVM;
using GaldeDex.Properties;
using GaldeDex.Services;

namespace GaldeDex.ViewModel
{
    public class FeedbackViewModel : DocumentContentViewModel, IDataErrorInfo
    {
        #region Private

        private static readonly string EmailPropertyNameInternal =
            ExpressionUtils.GetPropertyName<FeedbackViewModel>(x => x.Email);

        private static readonly string MessagePropertyNameInternal =
            ExpressionUtils.GetPropertyName<FeedbackViewModel>(x => x.Message);

        private static readonly string NamePropertyNameInternal =
            ExpressionUtils.GetPropertyName<FeedbackViewModel>(x => x.Name);

        #region Methods

        private void Init()
        {
            // Full_Text wins whenever it differs from the empty string; otherwise first and last
            // name are joined with a space, so FirstName "A" and LastName "B" give "A B".
            Name = SessionService.Full_Text != string.Empty
                       ? SessionService.Full_Text
                       : string.Format(@"{0} {1}", SessionService.FirstName, SessionService.LastName);
            Email = SessionService.Email;
        }

        #endregion Methods

        #endregion Private

        #region Public properties

        public FeedbackViewModel()
        {
            Init();
        }

        public IDelegateCommand SendCommand { get; set; }

        /// <summary>
        /// Email and Name have no backing field here: reading or writing them goes straight to the
        /// service that performs the send.
        /// </summary>
        public string Email { get { return FeedbackService.Email; } set { FeedbackService.Email = value; } }

        /// <summary>
        /// Message stays local until Send copies it into HtmlBody.
        /// </summary>
        public string Message { get; set; }

        public string Name { get { return FeedbackService.Name; } set { FeedbackService.Name = value; } }

        public IFeedbackService FeedbackService
        {
            get { return GetService<IFeedbackService>(); }
        }

        #endregion Public properties

        #region Private

        #region Properties

        private ISessionService SessionService
        {
            get { return GetService<ISessionService>(); }
        }

        #endregion Properties

        #region Methods

        private void FeedbackService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to Errors are handled; the property name comes from an expression
            // rather than a string literal.
            if (e.PropertyName == ExpressionUtils.GetPropertyName<IFeedbackService>(x => x.Errors))
            {
                // An empty error list after sending means success: the form closes before the
                // confirmation box.
                if (FeedbackService.Errors.Count == 0)
                {
                    Close();
                    ShowMessageBox(Resources.Feedback, Resources.YourMessageHasBeenSent,
                                   MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    // Errors is walked as a linked list, and at most the first two messages are
                    // shown, joined by a newline; with three errors the third is left out.
                    var item = FeedbackService.Errors.First;
                    var text = item.Next == null ? item.Value : string.Format("{0}\n{1}", item.Value, item.Next.Value);

                    ShowMessageBox(Resources.Error, text, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        #endregion Methods

        #endregion Private

        #region Public methods

        /// <summary>
        /// Removes the handler added in InternalInitialize so the service stops calling into this
        /// view model after it is destroyed.
        /// </summary>
        public override void OnDestroy()
        {
            FeedbackService.PropertyChanged -= FeedbackService_PropertyChanged;
        }

        #endregion Public methods

        #region Protected methods

        private bool CanSend()
        {
            // Sending needs a message that is not blank and no errors reported by HasErrors.
            var canSend = !string.IsNullOrWhiteSpace(Message) && !HasErrors;
            return canSend;
        }

        protected override void InternalInitialize()
        {
            base.InternalInitialize();

            // DelegateCommand asks CanSend for its enabled state, and the IDataErrorInfo indexer
            // asks it to re-check through RaiseCanExecuteChanged.
            SendCommand = new DelegateCommand(Send, CanSend);
            FeedbackService.PropertyChanged += FeedbackService_PropertyChanged;
        }

        private void Send()
        {
            // A suffix carrying the session rank is appended, so the message "Hi" with rank 3
            // becomes "Hi by user (access rank is 3)".
            FeedbackService.HtmlBody = Message +
                                       string.Format(@" by user (access rank is {0})", SessionService.UserRank);

            // The call is not awaited; the result arrives later through the Errors change that the
            // PropertyChanged handler reacts to.
            FeedbackService.SendFeedbackAsync();
        }

        #endregion Protected methods

        #region Private methods

        string IDataErrorInfo.Error
        {
            // Joins every current service error, one per line.
            get { return string.Join(Environment.NewLine, FeedbackService.Errors); }
        }

        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                var error = string.Empty;

                // Returns no error until the service and its error list exist.
                if (FeedbackService == null || FeedbackService.Errors == null)
                {
                    return error;
                }

                switch (columnName)
                {
                    case "Email":
                    case "Message":
                    case "Name":
                        // The error list is cleared and rebuilt by a full-form validation, so a
                        // query for any one of the three fields returns the errors of all fields.
                        FeedbackService.Errors.Clear();
                        if (!FeedbackService.ValidateForSend())
                        {
                            var sb = new StringBuilder();
                            foreach (var errorItem in FeedbackService.Errors)
                            {
                                sb.AppendLine(errorItem);
                            }

                            error = sb.ToString();
                        }

                        break;
                }

                // Runs for every column name, including ones the switch ignores, so each
                // validation query also refreshes the Send button.
                RaiseCanExecuteChanged(SendCommand);

                return error;
            }
        }

        #endregion Private methods
    }
}
