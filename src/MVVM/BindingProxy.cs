/*
 * A Freezable that holds one object in its Data dependency property, so markup can bind to a value
 * through a resource instance of this proxy.
 */
using System.Windows;

namespace GaldeDex.MVVM
{
    /// <summary>
    /// Class for BindingProxy
    /// </summary>
    public class BindingProxy : Freezable
    {
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));

        protected override Freezable CreateInstanceCore()
        {
            // Freezable needs this factory to make copies; it returns a new, empty proxy.
            return new BindingProxy();
        }

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }
    }
}
