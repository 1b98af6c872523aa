/*
 * Internal contract with a single operation, Clean, that accepts any object.
 */
namespace GaldeDex.MVVM
{
    internal interface ICommandCleaner
    {
        void Clean(object obj);
    }
}
