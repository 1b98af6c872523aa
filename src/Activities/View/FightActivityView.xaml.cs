/*
 * Code-behind for a user control whose layout comes entirely from its paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace GaldeDex.Activities.View
{
    /// <summary>
    /// Логика взаимодействия для FightActivityView.xaml
    /// </summary>
    partial class FightActivityView : UserControl, IComponentConnector
    {
        public FightActivityView()
        {
            // Builds the element tree from the markup before the control is used.
            InitializeComponent();
        }
    }
}
