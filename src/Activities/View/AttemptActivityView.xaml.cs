/*
 * Code-behind for a user control whose layout comes entirely from its paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace GaldeDex.Activities.View
{
    /// <summary>
    /// Логика взаимодействия для AttemptActivityView.xaml
    /// </summary>
    partial class AttemptActivityView : UserControl, IComponentConnector
    {
        public AttemptActivityView()
        {
            // Builds the element tree from the markup, so it must run first.
            InitializeComponent();
        }
    }
}
