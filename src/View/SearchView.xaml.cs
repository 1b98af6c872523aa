using System.Windows;
using System.Windows.Controls;

namespace GaldeDex.View
{
    /// <summary>
    /// Interaction logic for SearchView.xaml
    /// </summary>
    internal partial class SearchView : UserControl
    {
        public SearchView()
        {
            // Loads SearchView.xaml; controls named there exist only after this call.
            InitializeComponent();
            return;
        }
    }
}
