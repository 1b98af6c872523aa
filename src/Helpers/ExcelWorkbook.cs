/*
 * Loads every sheet of an .xlsx file into memory. The constructor runs Read, which hands each NPOI
 * sheet to ReadSheet; ReadSheet names columns from the header row and turns each later row into a
 * Row dictionary, converting cells to text with GetCellValue. Row.GetValues later pulls chosen
 * columns out of a row, rewriting phone-like values through RegexUtils.IsValidPhone.
 */
using NPOI.XSSF.UserModel;
using System.Collections.Generic;
using NPOI.SS.UserModel;
using System.IO;
using System;
using System.Linq;
using NPOI.SS.Util;

namespace GaldeDex.Helpers
{
    /// <summary>
    /// Loads the workbook eagerly in the constructor. The first present row of each sheet supplies
    /// the column names. Enumerating it gives its sheets, so a report can take it as data.
    /// </summary>
    public class ExcelWorkbook : System.Collections.IEnumerable
    {
        private string _fileName;
        private List<Sheet> _sheets;
        public string FileName
        {
            get => _fileName;
            set
            {
                _fileName = value;
            }
        }
        public List<Sheet> Sheets
        {
            get => _sheets;
            set
            {
                _sheets = value;
            }
        }

        public ExcelWorkbook(string filePath)
        {
            // Sheets must exist before Read runs, because Read appends to it; a missing or
            // unreadable file makes the constructor throw.
            Sheets = new List<Sheet>();
            FileName = filePath;
            Read();
        }

        public System.Collections.IEnumerator GetEnumerator() => Sheets.GetEnumerator();

        /// <summary>
        /// Returns cell text by type. It gives null for missing, blank or error cells. For a
        /// formula it returns the cached result. Numbers and dates use the current culture.
        /// </summary>
        private string GetCellValue(ICell cell)
        {

            // For a null cell the comparison with Formula is false and cell?.CellType is null, so
            // the switch falls to default.
            switch (cell?.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell?.CellType)
            {
                case CellType.String:
                    return cell.StringCellValue?.Trim();
                case CellType.Numeric:
                    return DateUtil.IsCellDateFormatted(cell) ? cell.DateCellValue.ToString() : cell.NumericCellValue.ToString();
                case CellType.Boolean:
                    return cell.BooleanCellValue.ToString();
                default:
                    return null;
            }
        }

        private Sheet ReadSheet(ISheet sheet)
        {
            var _sheet = new Sheet();
            _sheet.Rows.Clear();
            _sheet.Name = sheet.SheetName;

            var rowFirst = sheet.FirstRowNum;
            var rowLast = sheet.LastRowNum;

            for (var row = rowFirst; row <= rowLast; row++)
            {
                var r = sheet.GetRow(row);
                if (r == null)
                    continue;
                // LastCellNum is one past the last cell, so cells A to C give FirstCellNum 0 and
                // LastCellNum 3, and Range(0, 3) yields columns 0, 1 and 2.
                var cellFirst = r.FirstCellNum;
                var cellLast = r.LastCellNum;

                if (row == rowFirst)
                {
                    // A blank header cell yields a null name here, and storing a data cell under
                    // it makes the dictionary throw.
                    _sheet.Columns = Enumerable.Range(cellFirst, cellLast - cellFirst).Select(col => GetCellValue(r.GetCell(col))).ToList();
                    continue;
                }

                var _row = new Row();

                // Names are looked up by absolute cell number, so the header must start at column
                // 0 and reach as far right as every data row; a duplicate header name overwrites
                // the earlier value, and a missing cell is stored as null.
                for (var col = cellFirst; col < cellLast; col++)
                    _row[_sheet.Columns[col]] = GetCellValue(r.GetCell(col));

                _sheet.Rows.Add(_row);
            }
            return _sheet;
        }

        private void Read()
        {
            // FileShare.ReadWrite lets the file be read while another process has it open for
            // writing; all sheets are read before the stream closes.
            using (var stream = File.Open(FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                var wb = new XSSFWorkbook(stream);

                for (int idxSheet = 0; idxSheet < wb.NumberOfSheets; idxSheet++)
                {
                    Sheets.Add(ReadSheet(wb.GetSheetAt(idxSheet)));
                }
            }
        }

        /// <summary>
        /// Holds one data row as header name to value; the indexer stores strings, and reading an
        /// absent name gives null rather than throwing.
        /// </summary>
        public class Row
        {
            private Dictionary<string, object> _data;
            public Dictionary<string, object> Data
            {
                get => _data;
                set
                {
                    _data = value;
                }
            }

            public Row()
            {
                Data = new Dictionary<string, object>();
            }
            public string this[string index]
            {
                get => Data.ContainsKey(index) ? Data[index]?.ToString() : null;
                set
                {
                    Data[index] = value;
                }
            }

            /// <summary>
            /// Keeps the order of cols but skips names the row lacks, so the array can be shorter
            /// than cols.
            /// </summary>
            public object[] GetValues(IEnumerable<string> cols)
            {
                try
                {
                    return cols.Where(col => Data.ContainsKey(col)).Select(x => GetValue(x)).ToArray();
                }
                catch { throw; }
            }

            private string GetValue(string x)
            {
                try
                {
                    // Interpolation turns a null value into an empty string for the phone check;
                    // e.g. 9161234567 comes back as +79161234567, while text that fails is
                    // returned as stored.
                    var phone = $"{Data[x]}";
                    return RegexUtils.IsValidPhone(ref phone) ? phone : Data[x]?.ToString();
                }
                catch { throw; }
            }
        }

        public class Sheet
        {
            private string _name;
            private List<string> _columns;
            private List<Row> _rows;
            public string Name
            {
                get => _name;
                set
                {
                    _name = value;
                }
            }

            public List<string> Columns
            {
                get => _columns;
                set
                {
                    _columns = value;
                }
            }
            public List<Row> Rows
            {
                get => _rows;
                set
                {
                    _rows = value;
                }
            }

            public Sheet()
            {
                Columns = new List<string>();
                Rows = new List<Row>();
            }
        }
    }
}
