/*
 * User control whose whole content comes from its XAML markup; the code-behind only loads that
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace GaldeDex.View
{
    /// <summary>
    /// Interaction logic for AboutView.xaml
    /// </summary>
    internal partial class AboutView : UserControl
    {
        #region Ctor / Static Ctor

        public AboutView()
        {
            InitializeComponent();
            return;
        }
        #endregion Ctor / Static Ctor
    }
}
