using GaldeDex.Data;
using GaldeDex.Model;

namespace GaldeDex.DataObjects.Model
{
    /// <summary>
    /// Attribute object owned by a team or an athlete; T is the attribute type itself.
    /// </summary>
    public interface IAttributeModel<T> : IDataTransferObject, IAssignable<T>, INotifyModified, IDetachable
    {
    }
}
