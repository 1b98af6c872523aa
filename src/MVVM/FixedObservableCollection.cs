/*
 * ObservableCollection whose Clear can announce removals instead of only a reset, in one of two
 * ways chosen by RangeActionsSupported. With it off, which every constructor ensures, items are
 * removed from the end one at a time, each with its own indexed Remove event. With it on, all
 * items go out in a single Remove event. Either way, Count and Item[] change notices and a final
 * Reset event follow.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace GaldeDex.MVVM {
    [Serializable]
    public sealed class FixedObservableCollection<T> : ObservableCollection<T> {
        public FixedObservableCollection() {
            Init();
        }

        public FixedObservableCollection(List<T> list)
            : base(list) {
            Init();
        }

        public FixedObservableCollection(IEnumerable<T> collection)
            : base(collection) {
            Init();
        }

        void Init() {
            // Set in every constructor, so bulk clearing is off unless a caller turns it on.
            RangeActionsSupported = false;
        }

        /// <summary>
        /// When true, Clear sends every removed item in one Remove event, which some listeners,
        /// such as WPF collection views, do not accept.
        /// </summary>
        public bool RangeActionsSupported {
            get;
            set;
        }

        protected override void ClearItems() {
            // Throws if a CollectionChanged handler is still running, as other
            // ObservableCollection changes do.
            CheckReentrancy();
            if (RangeActionsSupported) {
                // The items are copied before clearing so the event can still carry them.
                var removed = new List<T>(Items);
                Items.Clear();
                OnPropertyChanged("Count");      // but you must raise PropChanged events yourself
                OnPropertyChanged("Item[]");
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removed));
            } else {
                // Removing from the end keeps each reported index valid: three items give Remove
                // events at indices 2, 1 and 0.
                while (Items.Count > 0) {
                    var index = Count - 1;
                    var removedItem = Items[index];
                    Items.RemoveAt(Count - 1);
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedItem, index));
                }
                OnPropertyChanged("Count");      // but you must raise PropChanged events yourself
                OnPropertyChanged("Item[]");
            }


            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Wraps the base overload that takes event arguments.
        /// </summary>
        void OnPropertyChanged(string propertyName) {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
    }
}
