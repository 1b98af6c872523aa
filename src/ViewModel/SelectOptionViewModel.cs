namespace GaldeDex.ViewModel
{
	/// <summary>
	/// The view model of SelectOptionView, the dialog the import shows to pick age categories.
	/// </summary>
	public class SelectOptionViewModel
	{
	}
}
