/*
 * Code-behind for a user control whose layout comes entirely from its paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace GaldeDex.Activities.View
{
    /// <summary>
    /// Логика взаимодействия для FightTeamActivityView.xaml
    /// </summary>
    partial class FightTeamActivityView : UserControl, IComponentConnector
    {
        public FightTeamActivityView()
        {
            // Builds the element tree from the markup before the control is used.
            InitializeComponent();
        }
    }
}
