// Stand-in for Xceed's DataGridControl: a working grid built on WPF's own DataGrid, written from GaldeDex's callers (Columns, Name, XAML tag).
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/datagrid", "Xceed.Wpf.DataGrid")]

namespace Xceed.Wpf.DataGrid
{
    /// <summary>A grid whose columns are ColumnBase objects; each is shown through a WPF DataGridColumn.</summary>
    public class DataGridControl : System.Windows.Controls.DataGrid
    {
        private readonly ColumnCollection _columns;

        public DataGridControl()
        {
            _columns = new ColumnCollection(this);
        }

        /// <summary>The grid's columns; while it holds none, columns are generated from the items.</summary>
        public new ColumnCollection Columns
        {
            get { return _columns; }
        }

        /// <summary>Rebuilds the WPF columns from <see cref="Columns"/>, in its order.</summary>
        internal void SyncColumns()
        {
            base.Columns.Clear();
            AutoGenerateColumns = _columns.Count == 0;
            foreach (ColumnBase column in _columns)
                base.Columns.Add(column.GetGridColumn());
        }
    }
}
