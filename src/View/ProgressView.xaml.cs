using System.Windows.Controls;

namespace GaldeDex.View
{
    /// <summary>
    /// Interaction logic for ProgressView.xaml
    /// </summary>
    internal partial class ProgressView : UserControl
    {
        public ProgressView()
        {
            // Builds the progress layout from ProgressView.xaml and nothing more.
            InitializeComponent();
            return;
        }
    }
}
