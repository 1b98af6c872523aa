/*
 * Code-behind with no logic; display and behaviour come from the XAML and the data context.
 */
using System.Windows;
using System.Windows.Controls;
using GaldeDex;

namespace GaldeDex.Activities.Generic.View
{
    /// <summary>
    /// Логика взаимодействия для CourtView.xaml
    /// </summary>
    internal partial class CourtView : UserControl
    {
        public CourtView()
        {
            // Loads the paired markup into this control.
            InitializeComponent();
        }
    }
}
