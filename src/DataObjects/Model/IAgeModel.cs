/*
 * Declares an age category with optional external and activity ids, an age range from AgeFrom to
 * AgeTo, a name, a title and a date flag. Beyond field access and notification, it can clone,
 * assign from another age, compare through IComparable and detach.
 */
using System;
using System.ComponentModel;
using System.Dynamic;
using GaldeDex.Data;
using GaldeDex.Model;

namespace GaldeDex.DataObjects.Model
{
    public interface IAgeModel : INotifyPropertyChanged, IDataTransferObject, IDataRuntimeObject, INotifyModified, ICloneable<IAgeModel>, IAssignable<IAgeModel>, IComparable, IDetachable
    {
        long? ExtId { get; set; }
        long? ActivityId { get; set; }
        int? AgeFrom { get; set; }
        int? AgeTo { get; set; }
        string Name { get; set; }
        bool? IsDateRelated { get; set; }
        string Title { get; set; }

        string NamePropertyName { get; }
        string TitlePropertyName { get; }
    }

}
