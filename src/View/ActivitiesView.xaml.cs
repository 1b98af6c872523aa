/*
 * User control defined by its XAML markup, with no logic in code.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Xceed.Wpf.DataGrid;

namespace GaldeDex.View
{
    /// <summary>
    /// Interaction logic for ActivitiesView.xaml
    /// </summary>
    internal partial class ActivitiesView : UserControl
    {
        public ActivitiesView()
        {
            // Creates the markup's elements, so nothing may touch them before this call.
            InitializeComponent();
            return;
        }
    }
}
