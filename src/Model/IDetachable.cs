/*
 * Contract for objects that can be detached and that report whether they already are.
 */
namespace GaldeDex.Model
{
    public interface IDetachable
    {
        bool IsDetached { get; }
        void Detach();
    }
}
