/*
 * Contract for a win-reason entry of an activity, with full and short names and a default flag. It
 * carries change and modification notice, cloning, assignment, detaching and IComparable for
 * sorting.
 */
using System;
using System.ComponentModel;
using GaldeDex.Data;
using GaldeDex.Model;

namespace GaldeDex.DataObjects.Model
{
    public interface IWinReasonModel : INotifyPropertyChanged, IDataTransferObject, IDataRuntimeObject,
        INotifyModified, ICloneable<IWinReasonModel>, IAssignable<IWinReasonModel>, IComparable, IDetachable
    {
        long? ExtId { get; set; }
        long? ActivityId { get; set; }
        string Name { get; set; }
        string ShortName { get; set; }
        bool IsDefault { get; set; }
        /// <summary>
        /// OrderBy is a plain int position, settable per entry.
        /// </summary>
        int OrderBy { get; set; }
        string Title { get; }

        #region Property names

        string NamePropertyName { get; }
        string ShortNamePropertyName { get; }
        string TitlePropertyName { get; }

        #endregion
    }
}
