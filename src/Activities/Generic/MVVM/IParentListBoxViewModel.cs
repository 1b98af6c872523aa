/*
 * Declares a read-write SelectedItem typed as object, so items of any type can be selected.
 */
namespace GaldeDex.Activities.Generic.MVVM
{
    interface IParentListBoxViewModel
    {
        object SelectedItem { get; set; }
    }
}
