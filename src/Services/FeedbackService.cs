/*
 * Collects a feedback message, checks it and posts it, with an optional screenshot, to the
 * feedback endpoint of the configured host on a worker thread. The form binds to IsRunning, IsSent
 * and the error texts. CreateScreenshot must come before SendFeedbackAsync for the picture to be
 * attached, and Dispose removes the file afterwards. One error list is cleared by each send, and
 * the names of Error, IsRunning and IsSent are exposed so that a caller can match change
 * notifications without string literals.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Mvvm;
using GaldeDex.Helpers;
using GaldeDex.Properties;

namespace GaldeDex.Services
{
    /// <summary>
    /// Posts the user's feedback, with a picture of the main window, to the web service at the
    /// Host setting; the sender's e-mail and name are the ones the feedback form holds.
    /// </summary>
    internal sealed class FeedbackService : BindableBase, IFeedbackService
    {
        /// <summary>
        /// The names are read from the property expressions once, so they follow a renamed
        /// property.
        /// </summary>
        static readonly string ErrorPropertyNameInternal = ExpressionUtils.GetPropertyName<FeedbackService>(x => x.Error);
        static readonly string IsRunningPropertyNameInternal = ExpressionUtils.GetPropertyName<FeedbackService>(x => x.IsRunning);
        static readonly string IsSentPropertyNameInternal = ExpressionUtils.GetPropertyName<FeedbackService>(x => x.IsSent);

        private readonly ISessionService sessionService;
        private readonly LinkedList<string> errors = new LinkedList<string>();
        private string screenshotPath;

        public FeedbackService(ISessionService sessionService)
        {
            this.sessionService = sessionService;
        }

        #region Properties

        public string Error
        {
            // Joins every message, one per line, and gives null rather than an empty string when
            // there are none.
            get { return errors.Count == 0 ? null : string.Join(Environment.NewLine, errors); }
        }

        public LinkedList<string> Errors
        {
            get { return errors; }
        }

        public string HtmlBody { get; set; }

        public string Email { get; set; }

        public string Name { get; set; }

        public bool IsRunning
        {
            get { return GetProperty(() => IsRunning); }
            private set { SetProperty(() => IsRunning, value); }
        }

        public bool IsSent
        {
            get { return GetProperty(() => IsSent); }
            private set { SetProperty(() => IsSent, value); }
        }

        public string ErrorPropertyName
        {
            get { return ErrorPropertyNameInternal; }
        }

        public string IsRunningPropertyName
        {
            get { return IsRunningPropertyNameInternal; }
        }

        public string IsSentPropertyName
        {
            get { return IsSentPropertyNameInternal; }
        }

        #endregion

        /// <summary>
        /// An answer needs the sender's e-mail.
        /// </summary>
        public bool ValidateForSend()
        {
            try
            {
                // Only the e-mail is checked, so the name and message may be empty. The message is
                // appended, so a caller that does not clear the list first keeps the earlier
                // errors.
                if (string.IsNullOrEmpty(Email))
                    errors.AddLast(Resources.EmailIsRequired);

                return errors.Count == 0;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public Task SendFeedbackAsync()
        {
            try
            {
                // The list is cleared here so that the check reflects only this attempt.
                errors.Clear();
                if (!ValidateForSend())
                {
                    OnErrorsChanged();
                    return Task.CompletedTask;
                }

                var values = new Dictionary<string, string>
                {
                    { "email", Email },
                    { "name", Name },
                    { "message", HtmlBody }
                };
                // File.Exists is false for a null path, so without CreateScreenshot the request
                // simply has no screenshot field.
                if (File.Exists(screenshotPath))
                    values.Add("screenshot", Convert.ToBase64String(File.ReadAllBytes(screenshotPath)));

                // The returned task ends after the post; failures of the post end up in Errors,
                // not in the task.
                return SendFeedback(values);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The change of Errors at the end, raised on the caller's side, tells the form that
        /// sending is over.
        /// </summary>
        public async Task SendFeedback(IDictionary<string, string> values)
        {
            errors.Clear();
            // IsSent is reset first so that the form does not show the previous send's success
            // while this one runs.
            IsSent = false;
            IsRunning = true;
            try
            {
                // The post runs on the thread pool so the window stays responsive. IsSent takes
                // the post's return value; an exception leaves it false and adds its message to
                // the list.
                IsSent = await Task.Run(() =>
                {
                    string response;
                    return Request.POST(WebService.GetUrl(Settings.Default.Host, "api/feedback"), values, WebService.UserAgent, true, out response);
                });
            }
            catch (Exception ex)
            {
                errors.AddLast(ex.Message);
            }
            finally
            {
                IsRunning = false;
                OnErrorsChanged();
            }
        }

        public void CreateScreenshot()
        {
            try
            {
                // The name in the temp folder is fixed, so each screenshot overwrites the last,
                // and two running copies of the program share the file.
                screenshotPath = Path.Combine(Path.GetTempPath(), "GaldeDexFeedback.jpg");
                Application.Current.MainWindow.Save(screenshotPath);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Deletes the screenshot.
        /// </summary>
        public void Dispose()
        {
            // Does nothing when no screenshot was taken or the file is already gone.
            if (screenshotPath != null && File.Exists(screenshotPath))
                File.Delete(screenshotPath);
        }

        private void OnErrorsChanged()
        {
            // Both the list and its joined text are announced, because the list object itself
            // stays the same.
            RaisePropertyChanged(nameof(Errors));
            RaisePropertyChanged(ErrorPropertyNameInternal);
        }
    }
}
