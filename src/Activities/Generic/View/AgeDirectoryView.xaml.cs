/*
 * Code-behind whose only job is to load its XAML, so what it shows comes from markup and bindings.
 */
using System.Windows;
using System.Windows.Controls;
using GaldeDex;
using Xceed.Wpf.DataGrid;
using Newtonsoft.Json;
using System.Windows.Controls.Primitives;

namespace GaldeDex.Activities.Generic.View
{
    /// <summary>
    /// Логика взаимодействия для AgeDirectoryView.xaml
    /// </summary>
    internal partial class AgeDirectoryView : UserControl
    {
        public AgeDirectoryView()
        {
            // Builds the element tree from the paired markup before the control is used.
            InitializeComponent();
        }
    }
}
