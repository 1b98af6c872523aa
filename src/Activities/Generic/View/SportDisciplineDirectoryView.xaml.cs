using System.Windows;
using System.Windows.Controls;
using GaldeDex;
using GaldeDex.Directories.Sportsmen.Sport_Directory.ViewModel;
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
    /// Логика взаимодействия для SportDisciplineDirectoryView.xaml
    /// </summary>
    internal partial class SportDisciplineDirectoryView : UserControl
    {
        public SportDisciplineDirectoryView()
        {
            // InitializeComponent builds the discipline grid from the XAML markup; until it has
            // run, named elements are null and the view is empty.
            InitializeComponent();
        }
    }
}
