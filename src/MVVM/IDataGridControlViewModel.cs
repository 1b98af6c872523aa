/*
 * Lets a view model register Xceed DataGridControl instances and get one back, either with no
 * argument or by name.
 */
using Xceed.Wpf.DataGrid;

namespace GaldeDex.MVVM
{
    internal interface IDataGridControlViewModel
    {
        DataGridControl GetDataGridControl();
        DataGridControl GetDataGridControl(string name);
        void RegisterDataGridControl(DataGridControl grid);
    }
}
