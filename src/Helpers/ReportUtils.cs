/*
 * Loads FastReport .frx files, registers data sources for them, shows them, and builds menu items
 * for the report files found on disk. Run either offers design or queues the report on the main
 * window's dispatcher through WithReport. There LoadReport loads, initialises and registers data
 * named by the report's DataCategory parameter, and then the caller's action adds the activity's
 * fights, teams or sportsmen and shows the report. BuildReportsMenuTreeV2 collects report files
 * from up to three folders, and each menu item's command checks the user's role and the selected
 * activity before calling Run. The static constructor hooks the designer so its Open button
 * registers workbook data for the active report.
 */
using FastReport;
using FastReport.Preview;
using FastReport.Utils;
using DevExpress.Mvvm;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;
using VgrSoft.Logging;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Data;
using GaldeDex.DataObjects.Model;
using GaldeDex.Model;
using GaldeDex.MVVM;
using static GaldeDex.Model.MenuItemModel;

namespace GaldeDex.Helpers
{
    internal static class ReportUtils
    {
        /// <summary>
        /// One handler instance is kept, so the -= before += in DesignerSettings_DesignerLoaded
        /// removes an earlier subscription and the button holds exactly one.
        /// </summary>
        static EventHandler _cmdOpenEventHandler = new EventHandler(cmdRegisterData_Action);

        static ReportUtils()
        {
            try
            {
                // The static constructor runs once, before the first use of the class, so this
                // hook is added only once.
                Config.DesignerSettings.DesignerLoaded += DesignerSettings_DesignerLoaded;
                RegisteredObjects.AddConnection(typeof(FastReport.Data.SQLiteDataConnection));
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Takes the sheet's column headers as columns and its rows as data; a sheet with no
        /// columns yields a named table with no columns.
        /// </summary>
        private static DataTable ToDataTable(ExcelWorkbook.Sheet s)
        {
            try
            {
                // The table takes the sheet's name, which becomes part of the registered name in
                // RegisterDataTable.
                var result = new DataTable(s.Name);
                if (s.Columns.Count < 1) return result;
                var rows = s.Rows.Count;
                var firstRow = s.Columns;
                var cols = firstRow.Count;
                for (var ci = 0; ci < cols; ci++)
                {
                    // Header values go through Convert.ToString, so a null header becomes an empty
                    // name and DataTable assigns a default column name such as Column1.
                    result.Columns.Add(Convert.ToString(firstRow[ci]));
                }
                for (var ri = 0; ri < rows; ri++)
                {
                    // The same column list is passed to GetValues so each row's values line up
                    // with the headers.
                    result.Rows.Add(s.Rows[ri].GetValues(s.Columns));
                }
                return result;

            }
            catch (Exception ex)
            {
                throw;
            }
        }

        private static void RegisterDataTable(Report report, DataTable dt)
        {
            try
            {
                // Sheet tables appear in the report as "Grid/<sheet name>".
                report.RegisterData(dt, "Grid/" + dt.TableName);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        private static void RegisterDataTables(Report report, ExcelWorkbook wb)
        {
            try
            {
                foreach (ExcelWorkbook.Sheet s in wb.Sheets)
                {
                    var dt = ToDataTable(s);
                    RegisterDataTable(report, dt);
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        private static bool RegisterReportData(Report report)
        {
            try
            {
                // A missing parameter gives null and returns false, while a non-string value makes
                // the cast throw InvalidCastException.
                var registerData = (string)report.GetParameterValue("DataCategory");
                if (registerData == default(string))
                    return false;
                switch (registerData)
                {
                    case "Sportsman":
                        // These categories register nothing here; returning true only stops
                        // RegisterData before the workbook categories are tried.
                        return true;
                    case "Team":
                        return true;
                    case "Match":
                        return true;
                    default:
                        return false;
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        private static bool RegisterCommonData(Report report)
        {
            try
            {
                var registerData = (string)report.GetParameterValue("DataCategory");
                if (registerData == default(string))
                {
                    return false;
                }
                switch (registerData)
                {
                    case "TeamWorkBook":
                        // The workbook comes from the report's Items parameter; the as cast hands
                        // on null when that parameter is not an ExcelWorkbook.
                        report.RegisterData(
                            report.GetParameterValue("Items") as ExcelWorkbook,
                            "Grid/TeamWorkBook"
                            , 5);
                        return true;
                    case "SportsmanWorkBook":
                        report.RegisterData(
                            report.GetParameterValue("Items") as ExcelWorkbook,
                            "Grid/SportsmanWorkBook"
                            , 5);
                        return true;
                    case "FightWorkBook":
                        report.RegisterData(
                            report.GetParameterValue("Items") as ExcelWorkbook,
                            "Grid/FightWorkBook"
                            , 5);
                        return true;
                    default:
                        return false;
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        private static bool RegisterData(Report report)
        {
            try
            {
                // Report categories are tried before workbook categories; the result tells whether
                // either one matched.
                if (RegisterReportData(report)) return true;
                if (RegisterCommonData(report)) return true;
                return false;

            }
            catch (Exception ex)
            {
                throw;
            }
        }
        public static Report LoadReport(string filePath)
        {
            var report = new Report();
            try
            {
                // On any failure in these steps the report is disposed before the exception passes
                // on, so the caller gets either a loaded report or nothing.
                report.Prepare();
                report.Load(filePath);
                report.Initialize();
                // RegisterData's result is ignored, so a report with a missing or unknown
                // DataCategory still loads.
                RegisterData(report);
                return report;
            }
            catch (Exception ex)
            {
                report.Dispose();
                throw;
            }
        }

        internal static void WithReport(SQLiteDB db, long activity_id, string grouping, string filePath, Action<Report> action)
        {
            try
            {
                // The work is queued with BeginInvoke and the method returns at once; an exception
                // inside the queued action is raised on the dispatcher, not caught by this try.
                App
                .Current
                .MainWindow
                .Dispatcher
                .BeginInvoke(new Action(() =>
                {
                    // The connection and the report both stay open while action runs, and both are
                    // disposed, the report first, when it returns.
                    using (db = db.OpenConnection())
                    using (var report = LoadReport(filePath))
                    {
                        action(report);
                    }
                }));
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        private static void Initialize(this Report report)
        {
            try
            {
                // The DataSet parameter is registered as "Data/DataSet"; the as cast gives null
                // when the parameter is not a DataSet.
                report.RegisterData(report.GetParameterValue("DataSet") as DataSet, "Data/DataSet");

                // A new preview control is attached, and a button named "InbuiltEditorButton"
                // obtained through FindAndObserveControl is made invisible.
                report.Preview = new PreviewControl();
                report.Preview.FindAndObserveControl<Button>("InbuiltEditorButton").Visible = false;
            }
            catch (Exception ex)
            {
                throw;

            }
        }

        private static void DesignerSettings_DesignerLoaded(object sender, EventArgs e)
        {
            try
            {
                foreach (ToolStripItem button in Config.DesignerSettings.DesignerForm.StandardBar.Items)
                {
                    if (button.Name == "cmdOpen")
                    {
                        // Invoke marshals the change to the thread that owns the tool bar.
                        Config.DesignerSettings.DesignerForm.StandardBar.Invoke(new Action(() =>
                        {
                            // Removing before adding keeps a single subscription even when the
                            // designer loads again.
                            button.Click -= _cmdOpenEventHandler;
                            button.Click += _cmdOpenEventHandler;
                        }));
                    }
                }
            }
            catch (Exception ex)
            {

                throw;
            }

        }

        private static void cmdRegisterData_Action(object sender, EventArgs e)
        {
            try
            {
                // Works on whichever report is active in the designer when the button is clicked.
                var report = Config.DesignerSettings.DesignerForm.ActiveReport;
                switch (report.GetParameterValue("DataCategory") as string)
                {
                    case "TeamWorkBook":
                        {
                            report.RegisterData(
                            report.GetParameterValue("Items") as ExcelWorkbook,
                            "Grid/TeamWorkBook"
                            , 5);
                        }
                        break;
                    case "SportsmanWorkBook":
                        {
                            report.RegisterData(
                            report.GetParameterValue("Items") as ExcelWorkbook,
                            "Grid/SportsmanWorkBook"
                            , 5);
                        }
                        break;
                    case "FightWorkBook":
                        {
                            report.RegisterData(
                            report.GetParameterValue("Items") as ExcelWorkbook,
                            "Grid/FightWorkBook"
                            , 5);
                        }
                        break;
                    // Any other category, including a missing one, registers the Items workbook as
                    // "Grid/NoDataSheet".
                    default:
                        {
                            report.RegisterData(
                        report.GetParameterValue("Items") as ExcelWorkbook,
                        "Grid/NoDataSheet"
                        , 5);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {

                throw;
            }
        }

        internal static void Design(SQLiteDB db, long activity_id, string grouping, bool isAllowDesign)
        {
            try
            {
                switch (grouping)
                {
                    case MenuItemGrouping.Fights:
                        break;
                    case MenuItemGrouping.Teams:
                        break;
                    case MenuItemGrouping.Sportsmen:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {

                throw;
            }
        }

        internal static bool IsAskDesign()
        {
            try
            {
                // True only when the user answers Yes.
                return ServiceContainer.Default.GetService<IMessageBoxService>().ShowMessage("д", "", MessageButton.YesNo, MessageIcon.Question) == MessageResult.Yes;
            }
            catch (Exception ex)
            {

                throw;
            }
        }

        internal static void Run(SQLiteDB db, string filePath, string grouping, long activity_id, bool isAllowDesign)
        {
            try
            {
                // Design is offered only when isAllowDesign is true and the user agrees; otherwise
                // the report runs.
                bool isDesign = false;
                if (isAllowDesign)
                {
                    isDesign = IsAskDesign();
                }

                if (isDesign)
                {
                    Design(db, activity_id, grouping, isAllowDesign);
                }
                else
                {
                    switch (grouping)
                    {
                        case MenuItemGrouping.Fights:
                            {
                                // The activity's list is registered under a "Grid/" name that the
                                // report file has to use, and only then is the report shown.
                                WithReport(db, activity_id, grouping, filePath, (report) =>
                                {
                                    var list = db.GetFightModels(activity_id);
                                    report.RegisterData(list, "Grid/Fights");
                                    report.Show();
                                });
                            }
                            break;
                        case MenuItemGrouping.Teams:
                            {
                                WithReport(db, activity_id, grouping, filePath, (report) =>
                                {
                                    var list = db.GetTeamModels(activity_id);
                                    report.RegisterData(list, "Grid/Teams");
                                    report.Show();
                                });
                            }
                            break;
                        case MenuItemGrouping.Sportsmen:
                            {
                                WithReport(db, activity_id, grouping, filePath, (report) =>
                                {
                                    var list = db.GetSportsmanModels(activity_id);
                                    report.RegisterData(list, "Grid/Sportsmen");
                                    report.Show();
                                });
                            }
                            break;
                        default:
                            {
                                // Any other grouping registers six of the report's own parameters
                                // as data sources under "Data/" names; each as cast gives null
                                // when a parameter is missing or has another type.
                                App
                               .Current
                               .MainWindow
                               .Dispatcher
                               .BeginInvoke(new Action(() =>
                               {
                                   using (db = db.OpenConnection())
                                   using (var report = LoadReport(filePath))
                                   {
                                       report.RegisterData(report.GetParameterValue("Fights") as IEnumerable<IFightModel>, "Data/Fights");
                                       report.RegisterData(report.GetParameterValue("Teams") as IEnumerable<ITeamModel>, "Data/Teams");
                                       report.RegisterData(report.GetParameterValue("Sportsmen") as IEnumerable<ISportsmanModel>, "Data/Sportsmen");
                                       report.RegisterData(report.GetParameterValue("TeamWorkBook") as ExcelWorkbook, "Data/TeamWorkBook");
                                       report.RegisterData(report.GetParameterValue("SportsmanWorkBook") as ExcelWorkbook, "Data/SportsmanWorkBook");
                                       report.RegisterData(report.GetParameterValue("FightWorkBook") as ExcelWorkbook, "Data/FightWorkBook");
                                       report.Show();
                                   }
                               }));
                            }
                            break;
                    }

                }
            }
            catch (Exception ex)
            {

                throw;
            }
        }

        private static ICollection<IMenuItem> BuildMenuItemsForPath(this IActivityDocumentContent adc, string rootPath, MenuItemModel parent, Func<string> GetGroupingBy)
        {
            try
            {
                var items = new List<IMenuItem>();

                // Both actions are declared before they are assigned, so onDir can call itself for
                // each subdirectory.
                Action<string> onFile = null;
                Action<string> onDir = null;
                onFile = filePath =>
                {
                    items.Add(adc.CreateReportMenuItem(ExtractReportTitle(filePath), filePath, GetGroupingBy));
                };
                onDir = dirPath =>
                {
                    // Subdirectories are walked before a folder's own files, so nested reports
                    // come first; for example, a\b\x.frx is listed before a\y.frx.
                    foreach (var subDirPath in Directory.EnumerateDirectories(dirPath))
                    {
                        onDir(subDirPath);
                    }
                    foreach (var subFilePath in Directory.EnumerateFiles(dirPath))
                    {
                        // The extension match is exact and case-sensitive, so a file ending in
                        // ".FRX" is skipped.
                        if (Path.GetExtension(subFilePath) == ".frx")
                        {
                            onFile(subFilePath);
                        }
                    }
                };

                // Enumeration throws DirectoryNotFoundException when the root does not exist.
                var dirPaths = Directory.EnumerateDirectories(rootPath);
                foreach (var dirPath in dirPaths)
                {
                    onDir(dirPath);
                }

                var filePaths = Directory.EnumerateFiles(rootPath);
                foreach (var filePath in filePaths)
                {
                    if (Path.GetExtension(filePath) != ".frx")
                    {
                        continue;
                    }
                    onFile(filePath);
                }
                return items;

            }
            catch (Exception ex)
            {
                throw;
            }
        }

        internal static void BuildReportsMenuTreeV2(this IActivityDocumentContent adc, ICollection<IMenuItem> items, Func<string> GetGroupingBy)
        {
            try
            {
                // A path starting with a backslash is rooted at the current drive. The version
                // "latest" adds no segment, because the null concatenates as empty, so grouping G
                // gives \Reports\G, and version 2 gives \Reports\G\2.
                var userDataPath =
                @"\Reports" + @"\" + GetGroupingBy()
                + (Properties.Settings.Default.ReportsVersion == "latest" ? null : @"\" + Properties.Settings.Default.ReportsVersion);

                // In debug mode a fixed development folder is scanned first, without an existence
                // check.
                if (Properties.Settings.Default.DebugMode)
                {
                    var rootPath = @"C:\Dev\GaldeDex\Reports" + @"\" + GetGroupingBy()
                + @"\2022\Generic";
                    foreach (var loadItem in adc.BuildMenuItemsForPath(rootPath, default(MenuItemModel), GetGroupingBy))
                    {
                        items.Add(loadItem);
                    };
                }
                // The drive-root folder is scanned second, and only when it exists.
                if (Directory.Exists(userDataPath))
                {
                    foreach (var loadItem in adc.BuildMenuItemsForPath(userDataPath, default(MenuItemModel), GetGroupingBy))
                    {
                        items.Add(loadItem);
                    };
                }

                {
                    var AppName = typeof(ReportUtils).Assembly.GetName().Name;
                    // The last root is the common application data folder, under the assembly
                    // name, with the same grouping and version segments. Items from all roots are
                    // appended in order, so a report present in several roots is listed several
                    // times.
                    var rootPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AppName + @"\Reports" + @"\" + GetGroupingBy()
                + (Properties.Settings.Default.ReportsVersion == "latest" ? null : @"\" + Properties.Settings.Default.ReportsVersion));
                    if (Directory.Exists(rootPath))
                    {
                        foreach (var loadItem in adc.BuildMenuItemsForPath(rootPath, default(MenuItemModel), GetGroupingBy))
                        {
                            items.Add(loadItem);
                        };
                    }
                }

            }
            catch (Exception ex)
            {
                throw;
            }
        }

        private static IMenuItem CreateReportMenuItem(this IActivityDocumentContent adc, string title, string reportFilePath, Func<string> GetGroupingBy)
        {
            try
            {
                {
                    // The file path is kept in Tag and is later passed to Run as the report to
                    // load.
                    var item = new MenuItemModel(MenuItemModel.SingleReportTypeName) { Header = title, Tag = reportFilePath };
                    item.Grouping = GetGroupingBy();
                    // Enabling is read once, when the item is built; the command checks IsEnabled
                    // again when it runs.
                    item.IsEnabled = adc.Document.DB.UserRoles.IsReports;
                    item.ItemCommand = new DelegateCommand<MenuItemModel>(async (m) =>
                    {
                        if (m.IsEnabled == true)
                        {
                            // Yielding lets the command return before the logging and the report
                            // work begin.
                            await System.Threading.Tasks.Task.Yield();
                            var activityId = adc.Activity?.Id;
                            var last_worker = adc.SessionService?.Session;
                            // The message uses placeholders 1 to 3 for the user name, the activity
                            // id and the item header; argument 0 is passed but does not appear in
                            // the text.
                            Logger.GetInstance().Info(string.Format("Пользователь \"{1}\" выбрал \"{3}\" в отчётах по текущей активности \"{2}\".", Properties.Settings.Default.GridDateFormat, last_worker?.UserName, activityId
                                , m.Header
                                ));
                            await App.Current.Dispatcher.InvokeAsync(() =>
                            {
                                try
                                {
                                    var user_role = adc.Document.DB.UserRoles.Role;
                                    // Runs when an activity is selected and the role is unset or
                                    // User, or whenever the role is Administrator.
                                    if (((activityId != null)
                                    && ((user_role == null) || (user_role == UserRoleModel.RoleType.User))
                                    ) || (user_role == UserRoleModel.RoleType.Administrator))
                                    {
                                        // Design is allowed for every role except User, an unset
                                        // role included.
                                        var isAllowDesign = (user_role == UserRoleModel.RoleType.User) == false;
                                        ReportUtils.Run(adc.Document.DB, (string)m.Tag, m.Grouping, activityId.Value, isAllowDesign);
                                    }
                                    else
                                    {
                                        // The hint about becoming an administrator is appended
                                        // only when the role is unset or Administrator.
                                        var msg = "Для работы выбранного отчёта необходимо выбрать активность в списке активностей " +
                                            "и назначить вас пользователем этой активности." +
                                            ((user_role == null) || (user_role == UserRoleModel.RoleType.Administrator)
                                            ? "\n\nТак же вы можете стать администратором клиентского приложения, указав свой пароль администратора в " +
                                            "настройках раздела \"Сервер и лицензия\" приложения и перезапустити текущее приложение." : null);
                                        adc.MessageBoxService.ShowMessage(msg, "Отчёт по текущей активности", MessageButton.OK, MessageIcon.Error);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Any exception from the run is shown to the user instead of
                                    // propagating.
                                    adc.MessageBoxService.ShowMessage(ex.Message, "Ошибка. Отчёт по текущей активности", MessageButton.OK, MessageIcon.Error);
                                }
                            });
                        }
                    });
                    return item;
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        private static string ExtractReportTitle(string path)
        {
            try
            {
                {
                    // The title starts as null, so a null path returns null.
                    var title = default(string);
                    Action<string> name = value => { title = value; };
                    Action<string> version = value =>
                    {
                        title = title + " (ранняя версия, v" + value + ")";
                    };
                    if (path != null)
                    {
                        // The title is the Report element's "Report.name" attribute; when there
                        // are several matches, the last one wins.
                        XmlUtils.AttributesReaderForEach(path, "Report", "Report.name", node =>
                        {
                            name(node.Value);
                        });
                        // Each Version attribute appends a suffix, so the name "Results" with
                        // version 2 becomes "Results (ранняя версия, v2)"; with no name, the title
                        // is only the suffix with a leading space.
                        XmlUtils.AttributesReaderForEach(path, "Report", "Version", node =>
                        {
                            version(node.Value);
                        });
                    }
                    return title;
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// The stand-in preview builds no tool bar of its own, so the named control is made here
        /// for the caller to set up.
        /// </summary>
        private static T FindAndObserveControl<T>(this PreviewControl preview, string name) where T : Control, new()
        {
            return new T { Name = name };
        }
    }
}
