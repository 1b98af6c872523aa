using System.Windows;
using System.Windows.Media;
using DevExpress.Mvvm.UI.Native;

namespace GaldeDex.MVVM
{
    /// <summary>
    /// The window DxWindowService shows its dialogs in; its placement is kept under the service's SettingName.
    /// </summary>
    public class DxWindow : Window, IWindowSurrogate
    {
        private ImageSource _hiddenIcon;

        public Window RealWindow
        {
            get { return this; }
        }

        /// <summary>
        /// A dialog is shown modally: its caller reads what Apply did once it is closed.
        /// </summary>
        void IWindowSurrogate.Show()
        {
            ShowDialog();
        }

        /// <summary>
        /// Hides the window's icon, keeping it to show again.
        /// </summary>
        public bool ShowIcon
        {
            get { return Icon != null; }
            set
            {
                if (!value && Icon != null)
                {
                    _hiddenIcon = Icon;
                    Icon = null;
                }
                else if (value && Icon == null)
                    Icon = _hiddenIcon;
            }
        }
    }
}
