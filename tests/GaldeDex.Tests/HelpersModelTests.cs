/*
 * Exercises two helpers. One test builds a two-sheet .xlsx with NPOI, loads it through
 * ExcelWorkbook and checks the sheet names, header columns and how one data row's text, number,
 * date, boolean and formula cells come back as strings. The other test checks FuzzyCompare scores
 * against the shared FuzzyIndex setting.
 */
using System;
using System.IO;
using System.Linq;
using GaldeDex.Helpers;
using GaldeDex.Properties;
using NPOI.XSSF.UserModel;
using Xunit;

namespace GaldeDex.Tests
{
    /// <summary>
    /// Joining the "Settings" collection stops xUnit from running these tests in parallel with
    /// others in that collection that also use Settings.Default.
    /// </summary>
    [Collection("Settings")]
    public class HelpersModelTests
    {
        [Fact]
        public void ExcelWorkbookReadsEverySheetAndCellType()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            var born = new DateTime(2010, 5, 17);
            using (var wb = new XSSFWorkbook())
            {
                var sportsmen = wb.CreateSheet("Sportsmen");
                var header = sportsmen.CreateRow(0);
                string[] names = { "Name", "Weight", "Born", "Active", "Total" };
                for (var i = 0; i < names.Length; i++)
                    header.CreateCell(i).SetCellValue(names[i]);
                var row = sportsmen.CreateRow(1);
                // The padded value is expected back as "Kim", so text cells are trimmed on
                // reading.
                row.CreateCell(0).SetCellValue(" Kim ");
                row.CreateCell(1).SetCellValue(42);
                var date = row.CreateCell(2);
                date.SetCellValue(born);
                var style = wb.CreateCellStyle();
                // Without a date format the cell would read as a plain number; with it the
                // expected text is born.ToString().
                style.DataFormat = wb.CreateDataFormat().GetFormat("dd.mm.yyyy");
                date.CellStyle = style;
                row.CreateCell(3).SetCellValue(true);
                var formula = row.CreateCell(4);
                formula.SetCellFormula("B2*2");
                // The formula B2*2 is stored with a cached result of 84, which is 42 times 2.
                formula.SetCellValue(84);
                wb.CreateSheet("Teams").CreateRow(0).CreateCell(0).SetCellValue("Team");
                using (var fs = File.Create(path))
                    wb.Write(fs);
            }

            var book = new ExcelWorkbook(path);
            // The asserts below run after deletion, so they pass only if the constructor has
            // already read every sheet.
            File.Delete(path);

            Assert.Equal(new[] { "Sportsmen", "Teams" }, book.Sheets.ConvertAll(s => s.Name));
            var sheet = book.Sheets[0];
            Assert.Equal(new[] { "Name", "Weight", "Born", "Active", "Total" }, sheet.Columns);
            // The header row is not counted as data, leaving exactly one row.
            var r = Assert.Single(sheet.Rows);
            Assert.Equal("Kim", r["Name"]);
            Assert.Equal(42.ToString(), r["Weight"]);
            Assert.Equal(born.ToString(), r["Born"]);
            Assert.Equal(true.ToString(), r["Active"]);
            Assert.Equal(84.ToString(), r["Total"]);
            // a report reads the row's values, where a short number stays as it is
            Assert.Equal(new object[] { "Kim", "42" }, r.GetValues(new[] { "Name", "Weight" }));
            // An unknown column name yields null rather than throwing.
            Assert.Null(r["Missing"]);
            Assert.Equal(new[] { "Team" }, book.Sheets[1].Columns);
        }

        [Fact]
        public void FuzzyCompareMatchesNearNamesOnly()
        {
            Assert.Equal(1, FuzzyCompare.IndistinctMatching(Settings.Default.FuzzyIndex, "Ivanov", "Ivanov"));
            // With the configured index a one-letter suffix still scores 1, while "Kim" against
            // "Lee" and an empty name both score 0.
            Assert.Equal(1, FuzzyCompare.IndistinctMatching(Settings.Default.FuzzyIndex, "Ivanova", "Ivanov"));
            Assert.Equal(0, FuzzyCompare.IndistinctMatching(Settings.Default.FuzzyIndex, "Kim", "Lee"));
            Assert.Equal(0, FuzzyCompare.IndistinctMatching(Settings.Default.FuzzyIndex, "", "Lee"));
        }
    }
}
