using System;
using System.Collections.Specialized;
using System.IO;
using System.Data.SQLite;
using System.Linq;
using GaldeDex.Data;
using GaldeDex.Helpers;
using GaldeDex.Model;
using GaldeDex.Properties;
using Ionic.Zip;
using NPOI.XSSF.UserModel;
using Xunit;

namespace GaldeDex.Tests
{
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
                row.CreateCell(0).SetCellValue(" Kim ");
                row.CreateCell(1).SetCellValue(42);
                var date = row.CreateCell(2);
                date.SetCellValue(born);
                var style = wb.CreateCellStyle();
                style.DataFormat = wb.CreateDataFormat().GetFormat("dd.mm.yyyy");
                date.CellStyle = style;
                row.CreateCell(3).SetCellValue(true);
                var formula = row.CreateCell(4);
                formula.SetCellFormula("B2*2");
                formula.SetCellValue(84);
                wb.CreateSheet("Teams").CreateRow(0).CreateCell(0).SetCellValue("Team");
                using (var fs = File.Create(path))
                    wb.Write(fs);
            }

            var book = new ExcelWorkbook(path);
            File.Delete(path);

            Assert.Equal(new[] { "Sportsmen", "Teams" }, book.Sheets.ConvertAll(s => s.Name));
            var sheet = book.Sheets[0];
            Assert.Equal(new[] { "Name", "Weight", "Born", "Active", "Total" }, sheet.Columns);
            var r = Assert.Single(sheet.Rows);
            Assert.Equal("Kim", r["Name"]);
            Assert.Equal(42.ToString(), r["Weight"]);
            Assert.Equal(born.ToString(), r["Born"]);
            Assert.Equal(true.ToString(), r["Active"]);
            Assert.Equal(84.ToString(), r["Total"]);
            Assert.Null(r["Missing"]);
            Assert.Equal(new[] { "Team" }, book.Sheets[1].Columns);
        }

        [Fact]
        public void CompetitionFileIsSavedToItsZipAndOpenedAgainWithItsRows()
        {
            var zipPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");
            var doc = new DocumentFileModel();
            doc.Initialize();
            using (var db = new SQLiteDB("Data Source=" + Path.Combine(doc.InternalDir, doc.DataBaseName)).OpenConnection())
                db.ExecuteNonQuery("insert into Competition (name) values (@name)", new SQLiteParameter("@name", "Cup"));
            var saved = 0;
            doc.Saved += (s, e) => saved++;

            doc.SaveAs(zipPath);
            doc.Release();
            var reopened = new DocumentFileModel(zipPath);

            Assert.False(doc.IsNew);
            Assert.Equal(1, saved);
            Assert.Equal(zipPath, reopened.FilePath);
            Assert.Equal(Path.GetFileNameWithoutExtension(zipPath), reopened.FileName);
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string dbPath;
            using (var zip = ZipFile.Read(zipPath))
            {
                var entry = zip.Entries.Single(e => e.FileName.EndsWith(".db"));
                entry.Extract(dir);
                dbPath = Path.Combine(dir, entry.FileName);
            }
            using (var db = new SQLiteDB("Data Source=" + dbPath).OpenConnection())
                Assert.Equal("Cup", db.ExecuteScalar("select name from Competition"));
            File.Delete(zipPath);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void SessionRemembersAndForgetsOpenedFilePaths()
        {
            ISession session = new SessionModel();
            Settings.Default.OpenedFiles = new StringCollection();

            session.AddOpenedCompetitionFilePath("a.zip");
            session.AddOpenedCompetitionFilePath("b.zip");
            Assert.Equal("b.zip", session.GetOpenedCompetitionFilePath());

            session.RemoveOpenedCompetitionFilePath("b.zip");
            Assert.Equal("a.zip", session.GetOpenedCompetitionFilePath());
            session.RemoveOpenedCompetitionFilePath("a.zip");
            Assert.Null(session.GetOpenedCompetitionFilePath());
        }

        [Fact]
        public void FuzzyCompareMatchesNearNamesOnly()
        {
            Assert.Equal(1, FuzzyCompare.IndistinctMatching(Settings.Default.FuzzyIndex, "Ivanov", "Ivanov"));
            Assert.Equal(1, FuzzyCompare.IndistinctMatching(Settings.Default.FuzzyIndex, "Ivanova", "Ivanov"));
            Assert.Equal(0, FuzzyCompare.IndistinctMatching(Settings.Default.FuzzyIndex, "Kim", "Lee"));
            Assert.Equal(0, FuzzyCompare.IndistinctMatching(Settings.Default.FuzzyIndex, "", "Lee"));
        }
    }
}
