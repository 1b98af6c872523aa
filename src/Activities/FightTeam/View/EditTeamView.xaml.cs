using System.Windows;
using System.Windows.Controls;

namespace GaldeDex.Activities.FightTeam.View
{
    /// <summary>
    /// Interaction logic for EditTeamView.xaml
    /// </summary>
    partial class EditTeamView : UserControl
    {
        public EditTeamView()
        {
            InitializeComponent();
        }
    }
}
