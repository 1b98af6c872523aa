/*
 * Declares access to an attributes object; the new() constraint requires ATTR to have a
 * parameterless constructor.
 */
namespace GaldeDex.Data
{
    public interface IAttributeOwner<ATTR> where ATTR : new()
    {
        ATTR Attributes { get; }
    }
}
