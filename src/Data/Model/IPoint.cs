/*
 * Declares a place paired with its integer point value.
 */
namespace GaldeDex.Data.Model
{
    public interface IPoint
    {
        int Place { get; }
        int Value { get; }
    }
}
