using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace GaldeDex.Services
{
    /// <summary>
    /// Sends feedback and exposes its state for binding.
    /// </summary>
    public interface IFeedbackService : INotifyPropertyChanged
    {
        /// <summary>
        /// Error holds the last failure text, and IsSent tells whether sending succeeded.
        /// </summary>
        string Error { get; }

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
    }
}
