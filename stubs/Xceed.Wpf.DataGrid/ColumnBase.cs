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

        public override string ToString()
        {
            return Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Base of the grid's columns. Derived columns may override <see cref="CreateGridColumn"/> or
    /// <see cref="CreateBinding"/> to change how cells are shown (for example to add a converter).
    /// </summary>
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

        public virtual bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; Apply(); }
        }

        /// <summary>Binding of a cell to its item; null when the column has no field name.</summary>
        protected virtual Binding CreateBinding()
        {
            return string.IsNullOrEmpty(FieldName) ? null : new Binding(FieldName);
        }

        /// <summary>Makes the WPF column that shows this column; called once, when it first joins a grid.</summary>
        protected virtual DataGridColumn CreateGridColumn()
        {
            return new DataGridTextColumn { Binding = CreateBinding() };
        }

        internal DataGridColumn GetGridColumn()
        {
            if (_gridColumn == null)
            {
                _gridColumn = CreateGridColumn();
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
