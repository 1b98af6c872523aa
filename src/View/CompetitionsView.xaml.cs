using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Xceed.Wpf.DataGrid;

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
            return;
        }
    }
}
