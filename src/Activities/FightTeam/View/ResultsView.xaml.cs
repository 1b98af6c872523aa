using System.Windows;
using System.Windows.Controls;

namespace GaldeDex.Activities.FightTeam.View
{
    /// <summary>
    /// Interaction logic for ResultsView.xaml
    /// </summary>
    partial class ResultsView : UserControl
    {
        public ResultsView()
        {
            InitializeComponent();
        }
    }
}
