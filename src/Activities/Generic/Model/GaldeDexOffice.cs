using System.IO;
using System.Text.RegularExpressions;
using DevExpress.Mvvm;
using NPOI.SS.UserModel;
using GaldeDex.Services;

namespace GaldeDex.Activities.Generic.Model
{
    /// <summary>
    /// Opens the workbooks of the imports (.xls and .xlsx, also under the request extensions) and
    /// reports their failures.
    /// </summary>
    internal static class GaldeDexOffice
    {
        /// <summary>
        /// sheetDir is the folder of the file.
        /// </summary>
        internal static IWorkbook Open(string filePath, out string sheetDir)
        {
            sheetDir = Path.GetDirectoryName(Path.GetFullPath(filePath));
            using (var stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                return WorkbookFactory.Create(stream);
        }

        /// <summary>
        /// The text of a cell as it is spelled, without the spaces around it and with one space
        /// between words, e.g. "  до   50кг " gives "до 50кг".
        /// </summary>
        internal static string SpelledText(this string text)
        {
            return Regex.Replace(text.Trim(), @"\s+", " ");
        }

        /// <summary>
        /// Writes the failure to the log; with showMessage the user is told as well.
        /// </summary>
        internal static void Report(GaldeDexException exception, string caption, bool showMessage)
        {
            ServiceContainer.Default.GetService<ILogService>()?.Error(caption, exception);
            if (showMessage)
                ServiceContainer.Default.GetService<IMessageBoxService>()?.ShowMessage(exception.Message, caption, MessageButton.OK, MessageIcon.Error);
        }
    }
}
