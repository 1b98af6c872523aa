/*
 * Exposes a value of type T as the dependency property Data, so it can be the target of a WPF
 * binding. Each change of Data is repeated as a PropertyChanged event named "Data" for code that
 * listens through INotifyPropertyChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using DevExpress.Mvvm;

namespace GaldeDex.MVVM {
    public class AnyBindingProxy<T> : FrameworkElement, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// A static field in a generic class exists once per closed type, so
        /// AnyBindingProxy&lt;int&gt; and AnyBindingProxy&lt;string&gt; each register their own
        /// Data property.
        /// </summary>
        public static readonly DependencyProperty DataProperty=
            DependencyProperty.Register("Data", typeof(T), typeof(AnyBindingProxy<T>), new FrameworkPropertyMetadata(default(T), OnDataPropertyChanged));
        

        public T Data {
            get { return (T)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        private static void OnDataPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            try {
                var proxy = d as AnyBindingProxy<T>;

                if (proxy != null)
                    proxy.RaisePropertyChanged(e.Property.Name);
            }
            catch (Exception) {
                throw;
            }
        }

        private void RaisePropertyChanged(string propertyName) {
            try {
                PropertyChangedEventHandler handler = PropertyChanged;

                if (handler != null)
                    handler(this, new PropertyChangedEventArgs(propertyName));
            }
            catch (Exception) {
                throw;
            }
        }
    }
}
