/*
 * Adds a typed Clone to System.ICloneable; the out modifier makes the interface covariant in T.
 */
namespace GaldeDex.DataObjects
{
    public interface ICloneable<out T> : System.ICloneable
    {
        T Clone();
    }
}
