/*
 * Code-behind that only loads its XAML, so what the control shows and does is set in markup and
 * bindings.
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
    /// Логика взаимодействия для WinReasonDirectoryView.xaml
    /// </summary>
    internal partial class WinReasonDirectoryView : UserControl
    {
        public WinReasonDirectoryView()
        {
            // Builds the element tree from the paired markup, which must happen before named
            // elements exist.
            InitializeComponent();
        }
    }
}
