/*
 * Code-behind for the CompetitionView control; its constructor only loads the XAML through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace GaldeDex.Activities.FightTeam.View
{
    /// <summary>
    /// Interaction logic for CompetitionView.xaml
    /// </summary>
    partial class CompetitionView : UserControl
    {
        public CompetitionView()
        {
            InitializeComponent();
        }
    }
}
