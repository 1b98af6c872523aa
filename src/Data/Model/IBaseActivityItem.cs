/*
 * Declares the read-only id, name, description and discipline title shared by activity items and
 * sport items.
 */
namespace GaldeDex.Data.Model
{
    public interface IBaseActivityItem
    {
        string Desc { get; }
        string DisciplineTitle { get; }
        ulong ID { get; }
        string Name { get; }
    }
}
