// Stand-in for Xceed's ColumnBase and ColumnWidth: a column description (field, title, width, read-only) shown as a WPF DataGridColumn.
using System.Windows.Controls;
using System.Windows.Data;

namespace Xceed.Wpf.DataGrid
{
    /// <summary>A column width in device-independent pixels; zero or less means "size to content".</summary>
    public struct ColumnWidth
    {
        public ColumnWidth(double value)
        {
            Value = value;
        }

        public double Value { get; }
    }

    /// <summary>Base of the grid's columns.</summary>
    public abstract class ColumnBase
    {
        private DataGridColumn _gridColumn;
        private object _title;
        private ColumnWidth _width;
        private bool _readOnly;

        protected ColumnBase()
        {
        }

        protected ColumnBase(string fieldName)
        {
            FieldName = fieldName;
        }

        /// <summary>Path of the item property the column shows.</summary>
        public string FieldName { get; set; }

        /// <summary>Header content of the column.</summary>
        public object Title
        {
            get { return _title; }
            set { _title = value; Apply(); }
        }

        public ColumnWidth Width
        {
            get { return _width; }
            set { _width = value; Apply(); }
        }

        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; Apply(); }
        }

        /// <summary>The WPF column that shows this column, made when it first joins a grid; its cells bind FieldName.</summary>
        internal DataGridColumn GetGridColumn()
        {
            if (_gridColumn == null)
            {
                _gridColumn = new DataGridTextColumn { Binding = string.IsNullOrEmpty(FieldName) ? null : new Binding(FieldName) };
                Apply();
            }
            return _gridColumn;
        }

        private void Apply()
        {
            if (_gridColumn == null)
                return;
            _gridColumn.Header = _title;
            _gridColumn.IsReadOnly = ReadOnly;
            _gridColumn.Width = _width.Value > 0 ? new DataGridLength(_width.Value) : DataGridLength.Auto;
            if (!string.IsNullOrEmpty(FieldName) && string.IsNullOrEmpty(_gridColumn.SortMemberPath))
                _gridColumn.SortMemberPath = FieldName;
        }
    }
}
