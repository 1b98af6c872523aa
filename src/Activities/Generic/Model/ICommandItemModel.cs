/*
 * Declares a numbered, titled item with PointsAll, PointsF and PointsM totals.
 */
namespace GaldeDex.Activities.Generic.Model
{
    public interface ICommandItemModel
    {
        int Num { get; set; }
        string Title { get; }
        int PointsAll { get; }
        int PointsF { get; }
        int PointsM { get; }
    }
}
