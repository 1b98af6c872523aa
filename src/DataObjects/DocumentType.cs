/*
 * Lists document kinds, with None first so it is the default value, zero.
 */
namespace GaldeDex.DataObjects
{
    public enum DocumentType
    {
        None,
        Tables,
        Attributes,
        Project,
        Request,
        Programs,
        Dictionaries,
        Reports,
        Arbitr
    }
}
