/*
 * Minimal contract for an option: a title and whether it is enabled.
 */
namespace GaldeDex.Model
{
    public interface IOptionModel
    {
        bool IsEnabled { get; }
        string Title { get; }
    }
}
