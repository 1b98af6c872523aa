using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace GaldeDex.Services
{
    /// <summary>
    /// Sends feedback and exposes its state for binding.
    /// </summary>
    public interface IFeedbackService : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Error holds the last failure text, and IsSent tells whether sending succeeded.
        /// </summary>
        string Error { get; }

        /// <summary>
        /// The failures of the last send or validation, one text each; a change of Errors marks
        /// the end of a send.
        /// </summary>
        LinkedList<string> Errors { get; }

        string HtmlBody { get; set; }

        /// <summary>
        /// The sender's e-mail and name as the feedback form holds them.
        /// </summary>
        string Email { get; set; }

        string Name { get; set; }

        bool IsRunning { get; }

        bool IsSent { get; }

        #region Property names

        string ErrorPropertyName { get; }

        string IsRunningPropertyName { get; }

        string IsSentPropertyName { get; }

        #endregion

        /// <summary>
        /// Sends the key and value pairs; the task ends when sending ends.
        /// </summary>
        Task SendFeedback(IDictionary<string, string> values);

        /// <summary>
        /// Sends HtmlBody with Email and Name and the screenshot, if one was taken.
        /// </summary>
        Task SendFeedbackAsync();

        bool ValidateForSend();

        /// <summary>
        /// Saves a picture of the main window to send with the feedback.
        /// </summary>
        void CreateScreenshot();
    }
}
