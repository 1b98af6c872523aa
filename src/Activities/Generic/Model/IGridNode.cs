/*
 * Exposes a grid node's position as a read-only integer Index.
 */
namespace GaldeDex.Activities.Generic.Model
{
    public interface IGridNode
    {
        int Index { get; }
    }
}
