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

namespace GaldeDex.Activities.Generic.View
{
    /// <summary>
    /// Логика взаимодействия для FightGridView.xaml
    /// </summary>
    internal partial class FightGridView : UserControl
    {
        public FightGridView()
        {
            // InitializeComponent builds the grid from the XAML; named elements are null and
            // nothing appears until it has run.
            InitializeComponent();
        }
    }
}
