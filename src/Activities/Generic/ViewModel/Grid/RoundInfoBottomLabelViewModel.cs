namespace GaldeDex.Activities.Generic.ViewModel.Grid
{
    /// <summary>
    /// The round information under a fight's box, twin of <see cref="RoundInfoTopLabelViewModel"/>.
    /// </summary>
    public class RoundInfoBottomLabelViewModel : LabelViewModel
    {
    }
}
