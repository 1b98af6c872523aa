/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content.
 */
namespace GaldeDex.Activities.Attempt.View
{
	internal partial class EditSportsmanView : System.Windows.Controls.UserControl
	{
		public EditSportsmanView()
		{
			InitializeComponent();
		}
	}
}
