using System.Windows;
using System.Windows.Controls;

namespace GaldeDex.Activities.FightTeam.View
{
    /// <summary>
    /// Interaction logic for FightsView.xaml
    /// </summary>
    partial class FightsView : UserControl
    {
        public FightsView()
        {
            InitializeComponent();
        }
    }
}
