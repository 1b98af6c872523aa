/*
 * Code-behind for a user control defined by its XAML markup.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace GaldeDex.Activities.View
{
    /// <summary>
    /// Логика взаимодействия для StartPageView.xaml
    /// </summary>
    partial class StartPageView : UserControl, IComponentConnector
    {
        public StartPageView()
        {
            // Builds the element tree from that markup on construction.
            InitializeComponent();
        }
    }
}
