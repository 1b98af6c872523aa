using System.Windows;
using System.Windows.Controls;

namespace GaldeDex.Activities.FightTeam.View
{
    /// <summary>
    /// Interaction logic for TeamsView.xaml
    /// </summary>
    partial class TeamsView : UserControl
    {
        public TeamsView()
        {
            InitializeComponent();
        }
    }
}
