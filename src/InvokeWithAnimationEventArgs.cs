using System;
using System.ComponentModel;

namespace GaldeDex {
    public sealed class InvokeWithAnimationEventArgs : EventArgs, INotifyPropertyChanged {

        public InvokeWithAnimationEventArgs(string text) {
            Text = text;
        }

        public Action Action { get; set; }

        private string _text;
        public string Text {
            get { return _text; }
            // Raises PropertyChanged even when the text is unchanged.
            set { _text =value; OnPropertyChanged("Text"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName) {
            var pc = PropertyChanged;
            if (pc != null)
                pc(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
