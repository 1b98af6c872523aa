/*
 * Declares one attempt wrapper that raises change notifications. Through PrevAttempt each attempt
 * can point to the one before it, forming a chain back to the first.
 */
using System.ComponentModel;
using GaldeDex.DataObjects.Model;

namespace GaldeDex.Activities.Attempt.Model
{
    public interface IAttemptProxy : INotifyPropertyChanged
    {
        IAttemptModel Attempt { get; set; }
        bool IsValid { get; set; }
        int Num { get; set; }
        double? Points { get; set; }
        IAttemptProxy PrevAttempt { get; set; }
        string PointsPropertyName { get; }

        bool CanProcess();
    }
}
