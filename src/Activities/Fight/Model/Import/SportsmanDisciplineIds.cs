namespace GaldeDex.Activities.Fight.Model.Import
{
    /// <summary>
    /// The disciplines of a sportsman by their id, as the matsogi import numbers them ("изолированные формы").
    /// </summary>
    public enum SportsmanDisciplineIds
    {
        Forms = 515
    }
}
