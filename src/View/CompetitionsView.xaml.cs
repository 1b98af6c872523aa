using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Xceed.Wpf.DataGrid;
using GaldeDex.ViewModel;

namespace GaldeDex.View
{
    /// <summary>
    /// Interaction logic for CompetitionsView.xaml
    /// </summary>
    internal partial class CompetitionsView : UserControl
    {
        public CompetitionsView()
        {
            // Loads CompetitionsView.xaml; any code touching its named controls must run after
            // this call.
            InitializeComponent();
            // The list is loaded once the view is shown.
            Loaded += (s, e) => (DataContext as CompetitionsViewModel)?.ContentRenderedCommand.Execute(e);
            return;
        }
    }
}
