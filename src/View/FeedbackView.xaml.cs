/*
 * User control built entirely from its XAML markup, with no code-behind logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace GaldeDex.View
{
    /// <summary>
    /// Interaction logic for FeedbackView.xaml
    /// </summary>
    internal partial class FeedbackView : UserControl
    {
        public FeedbackView()
        {
            InitializeComponent();
            return;
        }
    }
}
