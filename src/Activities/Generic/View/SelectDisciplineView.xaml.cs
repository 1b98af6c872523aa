using System.Windows;
using System.Windows.Controls;
using GaldeDex;
using Xceed.Wpf.DataGrid;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace GaldeDex.Activities.Generic.View
{
    /// <summary>
    /// Логика взаимодействия для SelectDisciplineView.xaml
    /// </summary>
    internal partial class SelectDisciplineView : UserControl
    {

        public SelectDisciplineView()
        {
            // InitializeComponent loads the XAML markup; named elements stay null and nothing
            // appears until it has run.
            InitializeComponent();
        }
    }

}
