using System.Windows;
using System.Windows.Controls;
using GaldeDex;
using GaldeDex.DataManager.ViewModel;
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
    /// Логика взаимодействия для AgeDirectoryView.xaml
    /// </summary>
    internal partial class AgeDirectoryView : UserControl
    {
        public AgeDirectoryView()
        {
            // InitializeComponent builds the age group grid from the XAML markup; until it has
            // run, named elements are null.
            InitializeComponent();
        }
    }
}
