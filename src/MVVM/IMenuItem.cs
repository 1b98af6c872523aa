/*
 * Describes a tree of menu entries with a header, a check state, a command and a tag. Each entry
 * holds child entries of the same type for its submenu.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace GaldeDex.MVVM
{
    public interface IMenuItem
    {
        string Header { get; }
        bool IsCheckable { get; }
        bool IsChecked { get; set; }
        ICommand ItemCommand { get; }
        object Tag { get; }
        ObservableCollection<IMenuItem> Children { get; }
    }
}
