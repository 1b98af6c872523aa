/*
 * Extends the base activity item with a colour-inversion flag and its collection of place points.
 */
namespace GaldeDex.Data.Model
{
    public interface IActivityItem : IBaseActivityItem
    {
        bool InvertColors { get; }
        IPointCollection Points { get; }
    }
}
