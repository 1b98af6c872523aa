// Stand-in for Xceed's Column: a plain column of the grid that shows the field it names.
namespace Xceed.Wpf.DataGrid
{
    public class Column : ColumnBase
    {
        public Column()
        {
        }

        public Column(string fieldName) : base(fieldName)
        {
        }
    }
}
