/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content.
 */
namespace GaldeDex.Activities.Attempt.View
{
	internal partial class CompetitionView : System.Windows.Controls.UserControl
	{
		public CompetitionView()
		{
			InitializeComponent();
		}
	}
}
