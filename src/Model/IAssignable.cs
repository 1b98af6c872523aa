/*
 * Generic one-method contract, Assign, taking an item of type T. The model interfaces above
 * inherit it for their own types.
 */
namespace GaldeDex.Model
{
    public interface IAssignable<T>
    {
        void Assign(T item);
    }
}
