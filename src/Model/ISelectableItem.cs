/*
 * Wraps a model T, which must itself report property changes, together with a settable selection
 * flag that also raises change notice.
 */
using System.ComponentModel;

namespace GaldeDex.Model
{
    public interface ISelectableItem<T> : INotifyPropertyChanged
        where T : INotifyPropertyChanged
    {
        bool IsSelected { get; set; }
        
        T Model { get; }

        #region Property names

        string IsSelectedPropertyName { get; }

        #endregion
    }
}
