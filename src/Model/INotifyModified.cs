/*
 * Contract for objects that track unsaved changes. It raises Modified, lets the flag be cleared
 * with ResetModified and lets change tracking be switched off with SupressModified.
 */
using System;

namespace GaldeDex.Model
{
    public interface INotifyModified
    {
        bool IsInitialized { get; }
        bool IsModified { get; }
        bool SupressModified { get; set; }

        event EventHandler Modified;

        void Initialize();

        void ResetModified();
    }
}
