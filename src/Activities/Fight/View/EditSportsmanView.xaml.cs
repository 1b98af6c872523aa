/*
 * Code-behind of the sportsman editor view; the constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace GaldeDex.Activities.Fight.View
{
    /// <summary>
    /// Interaction logic for EditSportsmanView.xaml
    /// </summary>
    partial class EditSportsmanView : UserControl
    {
        public EditSportsmanView()
        {
            InitializeComponent();
        }
    }
}
