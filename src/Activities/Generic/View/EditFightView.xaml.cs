/*
 * Code-behind with no logic; display and behaviour come from the XAML and the data context.
 */
using System.Windows;
using System.Windows.Controls;

namespace GaldeDex.Activities.Generic.View
{
    /// <summary>
    /// Логика взаимодействия для EditFightView.xaml
    /// </summary>
    internal partial class EditFightView : UserControl
    {
        public EditFightView()
        {
            // Loads the paired markup into this control.
            InitializeComponent();
        }


    }
}
