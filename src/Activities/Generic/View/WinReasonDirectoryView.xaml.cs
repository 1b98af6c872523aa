using System.Windows;
using System.Windows.Controls;
using GaldeDex;
using GaldeDex.Directories.Sportsmen.WinReason_Directory.ViewModel;
using Xceed.Wpf.DataGrid;
using LantaZo.Logging;
using Newtonsoft.Json;
using Xceed.Wpf.DataGrid.Export;
using Xceed.Wpf.DataGrid.Stats;
using System.Windows.Controls.Primitives;
using GaldeDex.Generic;

namespace GaldeDex.Activities.Generic.View
{
    /// <summary>
    /// Логика взаимодействия для WinReasonDirectoryView.xaml
    /// </summary>
    internal partial class WinReasonDirectoryView : UserControl
    {
        public WinReasonDirectoryView()
        {
            // InitializeComponent builds the directory grid from the XAML markup; until it has
            // run, named elements are null and the view is empty.
            InitializeComponent();
        }
    }
}
