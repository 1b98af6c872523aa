using System.Windows.Controls;

namespace GaldeDex.View
{
    /// <summary>
    /// Interaction logic for ErrorsView.xaml
    /// </summary>
    internal partial class ErrorsView : UserControl
    {
        public ErrorsView()
        {
            // Builds the error list layout from ErrorsView.xaml and nothing more.
            InitializeComponent();
            return;
        }
    }
}
