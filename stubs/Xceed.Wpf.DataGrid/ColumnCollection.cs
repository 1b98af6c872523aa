// Stand-in for Xceed's ColumnCollection: the grid's list of ColumnBase, kept in step with the WPF grid's columns.
using System.Collections.ObjectModel;

namespace Xceed.Wpf.DataGrid
{
    /// <summary>Columns of one DataGridControl; every change is shown by the grid at once.</summary>
    public class ColumnCollection : ObservableCollection<ColumnBase>
    {
        private readonly DataGridControl _owner;

        internal ColumnCollection(DataGridControl owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, ColumnBase item)
        {
            base.InsertItem(index, item);
            _owner.SyncColumns();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _owner.SyncColumns();
        }

        protected override void SetItem(int index, ColumnBase item)
        {
            base.SetItem(index, item);
            _owner.SyncColumns();
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            base.MoveItem(oldIndex, newIndex);
            _owner.SyncColumns();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _owner.SyncColumns();
        }
    }
}
