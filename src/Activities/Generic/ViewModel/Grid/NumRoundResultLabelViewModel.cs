namespace GaldeDex.Activities.Generic.ViewModel.Grid
{
    /// <summary>
    /// The fight number label shown with the result; reports leave it out.
    /// </summary>
    public class NumRoundResultLabelViewModel : NumRoundLabelViewModel
    {
    }
}
