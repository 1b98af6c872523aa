/*
 * Event data for a request that may carry text, an action, an activity switch, busy-state
 * settings, a storyboard name and a cancellation token. Only Text raises PropertyChanged, so a
 * listener sees later changes to it; the other properties change without notice. NewActivity and
 * OldActivity can be set only through the constructor.
 */
using System;
using System.ComponentModel;
using System.Threading;
using GaldeDex.Activities.Generic.MVVM;

namespace GaldeDex {
    public sealed class InvokeWithAnimationEventArgs : EventArgs, INotifyPropertyChanged {

        public InvokeWithAnimationEventArgs(string text) {
            Text = text;
        }

        public InvokeWithAnimationEventArgs() {
        }

        /// <summary>
        /// A switch of the current activity: the handler shows newActivity in place of oldActivity.
        /// </summary>
        public InvokeWithAnimationEventArgs(IActivityDocumentContent newActivity, IActivityDocumentContent oldActivity) {
            NewActivity = newActivity;
            OldActivity = oldActivity;
        }

        public Action Action { get; set; }

        public IActivityDocumentContent NewActivity { get; private set; }

        public IActivityDocumentContent OldActivity { get; private set; }

        public bool BusyStateWithAnimation { get; set; }

        public string BusyStateText { get; set; }

        public string AnimationStoryboardName { get; set; }

        public CancellationToken Token { get; set; }

        private string _text;
        public string Text {
            get { return _text; }
            set { _text =value; OnPropertyChanged("Text"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName) {
            // Copying the delegate first means a handler removed between the check and the call
            // cannot leave a null to invoke.
            var pc = PropertyChanged;
            if (pc != null)
                pc(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
