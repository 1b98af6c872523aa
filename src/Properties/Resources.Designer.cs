namespace GaldeDex.Properties {
    
    
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и так далее.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл векторного объекта .ResX и перезапустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        private delegate global::System.Resources.ResourceManager ResourceManagerGetter();
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                try
				{
					return ((ResourceManagerGetter)Module.Invoke.Invoke(1323)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   подстановок ресурсов, использующих этот класс ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                try
				{
					return ((CultureGetter)Module.Invoke.Invoke(1324)).Invoke();
				}
				catch
				{
					throw;
				}
            }
            set {
                try
				{
					((CultureSetter)Module.Invoke.Invoke(1325)).Invoke(value);
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate global::System.Globalization.CultureInfo CultureGetter();

        private delegate void CultureSetter(global::System.Globalization.CultureInfo value);

        public static string AboutProgram {
            get {
                try
				{
					return ((AboutProgramGetter)Module.Invoke.Invoke(1326)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string AboutProgramGetter();

        public static string Absence {
            get {
                try
				{
					return ((AbsenceGetter)Module.Invoke.Invoke(1327)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string AbsenceGetter();

        public static string Active {
            get {
                try
				{
					return ((ActiveGetter)Module.Invoke.Invoke(1328)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ActiveGetter();

        public static string Activity {
            get {
                try
				{
					return ((ActivityGetter)Module.Invoke.Invoke(1329)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ActivityGetter();

        public static string ActivityCanNotBeCreated {
            get {
                try
				{
					return ((ActivityCanNotBeCreatedGetter)Module.Invoke.Invoke(1330)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ActivityCanNotBeCreatedGetter();

        public static string ActivityLoadingErrorHasOccurred {
            get {
                try
				{
					return ((ActivityLoadingErrorHasOccurredGetter)Module.Invoke.Invoke(1331)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ActivityLoadingErrorHasOccurredGetter();

        public static string ActivityParameters {
            get {
                try
				{
					return ((ActivityParametersGetter)Module.Invoke.Invoke(1332)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ActivityParametersGetter();

        public static string Add {
            get {
                try
				{
					return ((AddGetter)Module.Invoke.Invoke(1333)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string AddGetter();

        public static string AgeCat {
            get {
                try
				{
					return ((AgeCatGetter)Module.Invoke.Invoke(1334)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string AgeCatGetter();

        public static string AgeCategories {
            get {
                try
				{
					return ((AgeCategoriesGetter)Module.Invoke.Invoke(1335)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string AgeCategoriesGetter();

        public static string AgeCatNotSelected {
            get {
                try
				{
					return ((AgeCatNotSelectedGetter)Module.Invoke.Invoke(1336)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string AgeCatNotSelectedGetter();

        public static string AgeFrom {
            get {
                try
				{
					return ((AgeFromGetter)Module.Invoke.Invoke(1337)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string AgeFromGetter();

        public static string AgeTo {
            get {
                try
				{
					return ((AgeToGetter)Module.Invoke.Invoke(1338)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string AgeToGetter();

        public static string All {
            get {
                try
				{
					return ((AllGetter)Module.Invoke.Invoke(1339)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string AllGetter();

        public static string AllCourts {
            get {
                try
				{
					return ((AllCourtsGetter)Module.Invoke.Invoke(1340)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string AllCourtsGetter();

        public static string AllDays {
            get {
                try
				{
					return ((AllDaysGetter)Module.Invoke.Invoke(1341)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string AllDaysGetter();

        public static string AnErrorHasOccurred {
            get {
                try
				{
					return ((AnErrorHasOccurredGetter)Module.Invoke.Invoke(1342)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string AnErrorHasOccurredGetter();

        public static string Apply {
            get {
                try
				{
					return ((ApplyGetter)Module.Invoke.Invoke(1343)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ApplyGetter();

        public static string AppTitle {
            get {
                try
				{
					return ((AppTitleGetter)Module.Invoke.Invoke(1344)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string AppTitleGetter();

        public static string ArbitrFileFilter {
            get {
                try
				{
					return ((ArbitrFileFilterGetter)Module.Invoke.Invoke(1345)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ArbitrFileFilterGetter();

        public static string AreYouSureYouWantToPublishReports {
            get {
                try
				{
					return ((AreYouSureYouWantToPublishReportsGetter)Module.Invoke.Invoke(1346)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string AreYouSureYouWantToPublishReportsGetter();

        public static string AreYouSureYouWantToUpdateReports {
            get {
                try
				{
					return ((AreYouSureYouWantToUpdateReportsGetter)Module.Invoke.Invoke(1347)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string AreYouSureYouWantToUpdateReportsGetter();

        public static string AttemptCount {
            get {
                try
				{
					return ((AttemptCountGetter)Module.Invoke.Invoke(1348)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string AttemptCountGetter();

        public static string AttemptProxyHasErrors {
            get {
                try
				{
					return ((AttemptProxyHasErrorsGetter)Module.Invoke.Invoke(1349)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string AttemptProxyHasErrorsGetter();

        public static string AuthorizationRequired {
            get {
                try
				{
					return ((AuthorizationRequiredGetter)Module.Invoke.Invoke(1350)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string AuthorizationRequiredGetter();

        public static string BindingWait {
            get {
                try
				{
					return ((BindingWaitGetter)Module.Invoke.Invoke(1351)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string BindingWaitGetter();

        public static string Birthdate {
            get {
                try
				{
					return ((BirthdateGetter)Module.Invoke.Invoke(1352)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string BirthdateGetter();

        public static string Cancel {
            get {
                try
				{
					return ((CancelGetter)Module.Invoke.Invoke(1353)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CancelGetter();

        public static string CanNotFindRequestTable {
            get {
                try
				{
					return ((CanNotFindRequestTableGetter)Module.Invoke.Invoke(1354)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CanNotFindRequestTableGetter();

        public static string CheckForUpdates {
            get {
                try
				{
					return ((CheckForUpdatesGetter)Module.Invoke.Invoke(1355)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CheckForUpdatesGetter();

        public static string CheckingForUpdates {
            get {
                try
				{
					return ((CheckingForUpdatesGetter)Module.Invoke.Invoke(1356)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CheckingForUpdatesGetter();

        public static string CheckingSystemTables {
            get {
                try
				{
					return ((CheckingSystemTablesGetter)Module.Invoke.Invoke(1357)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CheckingSystemTablesGetter();

        public static string CheckingTableShemes {
            get {
                try
				{
					return ((CheckingTableShemesGetter)Module.Invoke.Invoke(1358)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CheckingTableShemesGetter();

        public static string City {
            get {
                try
				{
					return ((CityGetter)Module.Invoke.Invoke(1359)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CityGetter();

        public static string Clear {
            get {
                try
				{
					return ((ClearGetter)Module.Invoke.Invoke(1360)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ClearGetter();

        public static string ClearSortition {
            get {
                try
				{
					return ((ClearSortitionGetter)Module.Invoke.Invoke(1361)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ClearSortitionGetter();

        public static string Close {
            get {
                try
				{
					return ((CloseGetter)Module.Invoke.Invoke(1362)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CloseGetter();

        public static string Club {
            get {
                try
				{
					return ((ClubGetter)Module.Invoke.Invoke(1363)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ClubGetter();

        public static string Command {
            get {
                try
				{
					return ((CommandGetter)Module.Invoke.Invoke(1364)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CommandGetter();

        public static string CommandRank {
            get {
                try
				{
					return ((CommandRankGetter)Module.Invoke.Invoke(1365)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CommandRankGetter();

        public static string CommandRankAll {
            get {
                try
				{
					return ((CommandRankAllGetter)Module.Invoke.Invoke(1366)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CommandRankAllGetter();

        public static string CommandResult {
            get {
                try
				{
					return ((CommandResultGetter)Module.Invoke.Invoke(1367)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CommandResultGetter();

        public static string CommonResult {
            get {
                try
				{
					return ((CommonResultGetter)Module.Invoke.Invoke(1368)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CommonResultGetter();

        public static string Competition {
            get {
                try
				{
					return ((CompetitionGetter)Module.Invoke.Invoke(1369)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CompetitionGetter();

        public static string CompetitionData {
            get {
                try
				{
					return ((CompetitionDataGetter)Module.Invoke.Invoke(1370)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CompetitionDataGetter();

        public static string CompetitionDates {
            get {
                try
				{
					return ((CompetitionDatesGetter)Module.Invoke.Invoke(1371)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CompetitionDatesGetter();

        public static string CompetitionDay {
            get {
                try
				{
					return ((CompetitionDayGetter)Module.Invoke.Invoke(1372)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CompetitionDayGetter();

        public static string CompetitionLevel {
            get {
                try
				{
					return ((CompetitionLevelGetter)Module.Invoke.Invoke(1373)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CompetitionLevelGetter();

        public static string CompetitionMainJudge {
            get {
                try
				{
					return ((CompetitionMainJudgeGetter)Module.Invoke.Invoke(1374)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CompetitionMainJudgeGetter();

        public static string CompetitionMainSecretary {
            get {
                try
				{
					return ((CompetitionMainSecretaryGetter)Module.Invoke.Invoke(1375)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CompetitionMainSecretaryGetter();

        public static string CompetitionName {
            get {
                try
				{
					return ((CompetitionNameGetter)Module.Invoke.Invoke(1376)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CompetitionNameGetter();

        public static string CompetitionPlace {
            get {
                try
				{
					return ((CompetitionPlaceGetter)Module.Invoke.Invoke(1377)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CompetitionPlaceGetter();

        public static string CompetitionResults {
            get {
                try
				{
					return ((CompetitionResultsGetter)Module.Invoke.Invoke(1378)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CompetitionResultsGetter();

        public static string CompetitionType_Club {
            get {
                try
				{
					return ((CompetitionType_ClubGetter)Module.Invoke.Invoke(1379)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CompetitionType_ClubGetter();

        public static string CompetitionType_International {
            get {
                try
				{
					return ((CompetitionType_InternationalGetter)Module.Invoke.Invoke(1380)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CompetitionType_InternationalGetter();

        public static string CompetitionType_Nationwide {
            get {
                try
				{
					return ((CompetitionType_NationwideGetter)Module.Invoke.Invoke(1381)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CompetitionType_NationwideGetter();

        public static string CompetitionType_Regional {
            get {
                try
				{
					return ((CompetitionType_RegionalGetter)Module.Invoke.Invoke(1382)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CompetitionType_RegionalGetter();

        public static string Confirm {
            get {
                try
				{
					return ((ConfirmGetter)Module.Invoke.Invoke(1383)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ConfirmGetter();

        public static string ConfirmDeletion {
            get {
                try
				{
					return ((ConfirmDeletionGetter)Module.Invoke.Invoke(1384)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ConfirmDeletionGetter();

        public static string Country {
            get {
                try
				{
					return ((CountryGetter)Module.Invoke.Invoke(1385)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CountryGetter();

        public static string Court {
            get {
                try
				{
					return ((CourtGetter)Module.Invoke.Invoke(1386)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CourtGetter();

        public static string CourtCount {
            get {
                try
				{
					return ((CourtCountGetter)Module.Invoke.Invoke(1387)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CourtCountGetter();

        public static string Courts {
            get {
                try
				{
					return ((CourtsGetter)Module.Invoke.Invoke(1388)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CourtsGetter();

        public static string Creation {
            get {
                try
				{
					return ((CreationGetter)Module.Invoke.Invoke(1389)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string CreationGetter();

        public static string DateFrom {
            get {
                try
				{
					return ((DateFromGetter)Module.Invoke.Invoke(1390)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string DateFromGetter();

        public static string Dates {
            get {
                try
				{
					return ((DatesGetter)Module.Invoke.Invoke(1391)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string DatesGetter();

        public static string DatesNotSpecified {
            get {
                try
				{
					return ((DatesNotSpecifiedGetter)Module.Invoke.Invoke(1392)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string DatesNotSpecifiedGetter();

        public static string DateTo {
            get {
                try
				{
					return ((DateToGetter)Module.Invoke.Invoke(1393)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string DateToGetter();

        public static string Day {
            get {
                try
				{
					return ((DayGetter)Module.Invoke.Invoke(1394)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string DayGetter();

        public static string DayCount {
            get {
                try
				{
					return ((DayCountGetter)Module.Invoke.Invoke(1395)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string DayCountGetter();

        public static string DebugMode {
            get {
                try
				{
					return ((DebugModeGetter)Module.Invoke.Invoke(1396)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string DebugModeGetter();

        public static string Delete {
            get {
                try
				{
					return ((DeleteGetter)Module.Invoke.Invoke(1397)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string DeleteGetter();

        public static string Denominator {
            get {
                try
				{
					return ((DenominatorGetter)Module.Invoke.Invoke(1398)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string DenominatorGetter();

        public static string Department {
            get {
                try
				{
					return ((DepartmentGetter)Module.Invoke.Invoke(1399)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string DepartmentGetter();

        public static string Description {
            get {
                try
				{
					return ((DescriptionGetter)Module.Invoke.Invoke(1400)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string DescriptionGetter();

        public static string Directories {
            get {
                try
				{
					return ((DirectoriesGetter)Module.Invoke.Invoke(1401)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string DirectoriesGetter();

        public static string Document_New {
            get {
                try
				{
					return ((Document_NewGetter)Module.Invoke.Invoke(1402)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string Document_NewGetter();

        public static string DocumentTypeIsNotSupported {
            get {
                try
				{
					return ((DocumentTypeIsNotSupportedGetter)Module.Invoke.Invoke(1403)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string DocumentTypeIsNotSupportedGetter();

        public static string Done {
            get {
                try
				{
					return ((DoneGetter)Module.Invoke.Invoke(1404)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string DoneGetter();

        public static string DownloadingUpdates {
            get {
                try
				{
					return ((DownloadingUpdatesGetter)Module.Invoke.Invoke(1405)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string DownloadingUpdatesGetter();

        public static string Edit {
            get {
                try
				{
					return ((EditGetter)Module.Invoke.Invoke(1406)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string EditGetter();

        public static string EditFight {
            get {
                try
				{
					return ((EditFightGetter)Module.Invoke.Invoke(1407)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string EditFightGetter();

        public static string EditFightsDesc {
            get {
                try
				{
					return ((EditFightsDescGetter)Module.Invoke.Invoke(1408)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string EditFightsDescGetter();

        public static string Edition {
            get {
                try
				{
					return ((EditionGetter)Module.Invoke.Invoke(1409)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string EditionGetter();

        public static string Email {
            get {
                try
				{
					return ((EmailGetter)Module.Invoke.Invoke(1410)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string EmailGetter();

        public static string EmailHasInvalidFormat {
            get {
                try
				{
					return ((EmailHasInvalidFormatGetter)Module.Invoke.Invoke(1411)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string EmailHasInvalidFormatGetter();

        public static string EmailIsRequired {
            get {
                try
				{
					return ((EmailIsRequiredGetter)Module.Invoke.Invoke(1412)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string EmailIsRequiredGetter();

        public static string Empty {
            get {
                try
				{
					return ((EmptyGetter)Module.Invoke.Invoke(1413)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string EmptyGetter();

        public static string English {
            get {
                try
				{
					return ((EnglishGetter)Module.Invoke.Invoke(1414)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string EnglishGetter();

        public static string Error {
            get {
                try
				{
					return ((ErrorGetter)Module.Invoke.Invoke(1415)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ErrorGetter();

        public static string ExcelFileFilter {
            get {
                try
				{
					return ((ExcelFileFilterGetter)Module.Invoke.Invoke(1416)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ExcelFileFilterGetter();

        public static string Exit {
            get {
                try
				{
					return ((ExitGetter)Module.Invoke.Invoke(1417)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ExitGetter();

        public static string ExportData {
            get {
                try
				{
					return ((ExportDataGetter)Module.Invoke.Invoke(1418)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ExportDataGetter();

        public static string ExportDataSite {
            get {
                try
				{
					return ((ExportDataSiteGetter)Module.Invoke.Invoke(1419)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ExportDataSiteGetter();

        public static string ExportFiles {
            get {
                try
				{
					return ((ExportFilesGetter)Module.Invoke.Invoke(1420)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ExportFilesGetter();

        public static string ExportFilesSite {
            get {
                try
				{
					return ((ExportFilesSiteGetter)Module.Invoke.Invoke(1421)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ExportFilesSiteGetter();

        public static string ExportToArbitr {
            get {
                try
				{
					return ((ExportToArbitrGetter)Module.Invoke.Invoke(1422)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ExportToArbitrGetter();

        public static string FeatureNotification {
            get {
                try
				{
					return ((FeatureNotificationGetter)Module.Invoke.Invoke(1423)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FeatureNotificationGetter();

        public static string FedOkrug {
            get {
                try
				{
					return ((FedOkrugGetter)Module.Invoke.Invoke(1424)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FedOkrugGetter();

        public static string Feedback {
            get {
                try
				{
					return ((FeedbackGetter)Module.Invoke.Invoke(1425)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FeedbackGetter();

        public static string FightBreak {
            get {
                try
				{
					return ((FightBreakGetter)Module.Invoke.Invoke(1426)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FightBreakGetter();

        public static string FightCount {
            get {
                try
				{
					return ((FightCountGetter)Module.Invoke.Invoke(1427)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FightCountGetter();

        public static string FightLoserDescription {
            get {
                try
				{
					return ((FightLoserDescriptionGetter)Module.Invoke.Invoke(1428)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FightLoserDescriptionGetter();

        public static string FightNotFound {
            get {
                try
				{
					return ((FightNotFoundGetter)Module.Invoke.Invoke(1429)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FightNotFoundGetter();

        public static string FightNum {
            get {
                try
				{
					return ((FightNumGetter)Module.Invoke.Invoke(1430)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FightNumGetter();

        public static string FightOrder {
            get {
                try
				{
					return ((FightOrderGetter)Module.Invoke.Invoke(1431)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FightOrderGetter();

        public static string Fights {
            get {
                try
				{
					return ((FightsGetter)Module.Invoke.Invoke(1432)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FightsGetter();

        public static string FightWinnerDescription {
            get {
                try
				{
					return ((FightWinnerDescriptionGetter)Module.Invoke.Invoke(1433)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FightWinnerDescriptionGetter();

        public static string File {
            get {
                try
				{
					return ((FileGetter)Module.Invoke.Invoke(1434)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FileGetter();

        public static string FileCreatedInNewerVersion {
            get {
                try
				{
					return ((FileCreatedInNewerVersionGetter)Module.Invoke.Invoke(1435)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FileCreatedInNewerVersionGetter();

        public static string FileNotFound {
            get {
                try
				{
					return ((FileNotFoundGetter)Module.Invoke.Invoke(1436)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FileNotFoundGetter();

        public static string Final {
            get {
                try
				{
					return ((FinalGetter)Module.Invoke.Invoke(1437)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FinalGetter();

        public static string FIO {
            get {
                try
				{
					return ((FIOGetter)Module.Invoke.Invoke(1438)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FIOGetter();

        public static string FIO2 {
            get {
                try
				{
					return ((FIO2Getter)Module.Invoke.Invoke(1439)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FIO2Getter();

        public static string Firstname {
            get {
                try
				{
					return ((FirstnameGetter)Module.Invoke.Invoke(1440)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FirstnameGetter();

        public static string FirstTrainer {
            get {
                try
				{
					return ((FirstTrainerGetter)Module.Invoke.Invoke(1441)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FirstTrainerGetter();

        public static string FormatAnErrorHasOccuredWhileActivityCreation {
            get {
                try
				{
					return ((FormatAnErrorHasOccuredWhileActivityCreationGetter)Module.Invoke.Invoke(1442)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatAnErrorHasOccuredWhileActivityCreationGetter();

        public static string FormatAnErrorHasOccuredWhileDocumentSaving {
            get {
                try
				{
					return ((FormatAnErrorHasOccuredWhileDocumentSavingGetter)Module.Invoke.Invoke(1443)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatAnErrorHasOccuredWhileDocumentSavingGetter();

        public static string FormatAnErrorHasOccuredWhileFileCreation {
            get {
                try
				{
					return ((FormatAnErrorHasOccuredWhileFileCreationGetter)Module.Invoke.Invoke(1444)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatAnErrorHasOccuredWhileFileCreationGetter();

        public static string FormatAnErrorHasOccuredWhileFileOpening {
            get {
                try
				{
					return ((FormatAnErrorHasOccuredWhileFileOpeningGetter)Module.Invoke.Invoke(1445)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatAnErrorHasOccuredWhileFileOpeningGetter();

        public static string FormatAnErrorHasOccuredWhileRefreshing {
            get {
                try
				{
					return ((FormatAnErrorHasOccuredWhileRefreshingGetter)Module.Invoke.Invoke(1446)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatAnErrorHasOccuredWhileRefreshingGetter();

        public static string FormatAnErrorHasOccurredWhileExport {
            get {
                try
				{
					return ((FormatAnErrorHasOccurredWhileExportGetter)Module.Invoke.Invoke(1447)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatAnErrorHasOccurredWhileExportGetter();

        public static string FormatAnErrorHasOccurredWhileImport {
            get {
                try
				{
					return ((FormatAnErrorHasOccurredWhileImportGetter)Module.Invoke.Invoke(1448)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatAnErrorHasOccurredWhileImportGetter();

        public static string FormatAnErrorHasOccurredWhileSaving {
            get {
                try
				{
					return ((FormatAnErrorHasOccurredWhileSavingGetter)Module.Invoke.Invoke(1449)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatAnErrorHasOccurredWhileSavingGetter();

        public static string FormatAreYouSureYouWantToGenerateFights {
            get {
                try
				{
					return ((FormatAreYouSureYouWantToGenerateFightsGetter)Module.Invoke.Invoke(1450)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatAreYouSureYouWantToGenerateFightsGetter();

        public static string FormatAreYouSureYouWantToInstallNewVersion {
            get {
                try
				{
					return ((FormatAreYouSureYouWantToInstallNewVersionGetter)Module.Invoke.Invoke(1451)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatAreYouSureYouWantToInstallNewVersionGetter();

        public static string FormatAreYouSureYouWantToRemoveAgesForFights {
            get {
                try
				{
					return ((FormatAreYouSureYouWantToRemoveAgesForFightsGetter)Module.Invoke.Invoke(1452)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatAreYouSureYouWantToRemoveAgesForFightsGetter();

        public static string FormatAreYouSureYouWantToRemoveAgesForTeams {
            get {
                try
				{
					return ((FormatAreYouSureYouWantToRemoveAgesForTeamsGetter)Module.Invoke.Invoke(1453)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatAreYouSureYouWantToRemoveAgesForTeamsGetter();

        public static string FormatAreYouSureYouWantToRemoveAllFights {
            get {
                try
				{
					return ((FormatAreYouSureYouWantToRemoveAllFightsGetter)Module.Invoke.Invoke(1454)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatAreYouSureYouWantToRemoveAllFightsGetter();

        public static string FormatAreYouSureYouWantToRemoveDisciplinesForFights {
            get {
                try
				{
					return ((FormatAreYouSureYouWantToRemoveDisciplinesForFightsGetter)Module.Invoke.Invoke(1455)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatAreYouSureYouWantToRemoveDisciplinesForFightsGetter();

        public static string FormatAreYouSureYouWantToRemoveDisciplinesForTeams {
            get {
                try
				{
					return ((FormatAreYouSureYouWantToRemoveDisciplinesForTeamsGetter)Module.Invoke.Invoke(1456)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatAreYouSureYouWantToRemoveDisciplinesForTeamsGetter();

        public static string FormatAreYouSureYouWantToRemoveFights {
            get {
                try
				{
					return ((FormatAreYouSureYouWantToRemoveFightsGetter)Module.Invoke.Invoke(1457)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatAreYouSureYouWantToRemoveFightsGetter();

        public static string FormatAreYouSureYouWantToRemoveSportsmans {
            get {
                try
				{
					return ((FormatAreYouSureYouWantToRemoveSportsmansGetter)Module.Invoke.Invoke(1458)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatAreYouSureYouWantToRemoveSportsmansGetter();

        public static string FormatAreYouSureYouWantToRemoveSportsmansForFights {
            get {
                try
				{
					return ((FormatAreYouSureYouWantToRemoveSportsmansForFightsGetter)Module.Invoke.Invoke(1459)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatAreYouSureYouWantToRemoveSportsmansForFightsGetter();

        public static string FormatAreYouSureYouWantToRemoveTeams {
            get {
                try
				{
					return ((FormatAreYouSureYouWantToRemoveTeamsGetter)Module.Invoke.Invoke(1460)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatAreYouSureYouWantToRemoveTeamsGetter();

        public static string FormatAreYouSureYouWantToRemoveTeamsForFights {
            get {
                try
				{
					return ((FormatAreYouSureYouWantToRemoveTeamsForFightsGetter)Module.Invoke.Invoke(1461)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatAreYouSureYouWantToRemoveTeamsForFightsGetter();

        public static string FormatAreYouSureYouWantToRemoveWinReasons {
            get {
                try
				{
					return ((FormatAreYouSureYouWantToRemoveWinReasonsGetter)Module.Invoke.Invoke(1462)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatAreYouSureYouWantToRemoveWinReasonsGetter();

        public static string FormatCantLoadActivity {
            get {
                try
				{
					return ((FormatCantLoadActivityGetter)Module.Invoke.Invoke(1463)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatCantLoadActivityGetter();

        public static string FormatFileNotExistOrInvalid {
            get {
                try
				{
					return ((FormatFileNotExistOrInvalidGetter)Module.Invoke.Invoke(1464)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatFileNotExistOrInvalidGetter();

        public static string FormatFromTo {
            get {
                try
				{
					return ((FormatFromToGetter)Module.Invoke.Invoke(1465)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatFromToGetter();

        public static string FormatImportedSportsmans {
            get {
                try
				{
					return ((FormatImportedSportsmansGetter)Module.Invoke.Invoke(1466)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatImportedSportsmansGetter();

        public static string FormatImportMethodNotFound {
            get {
                try
				{
					return ((FormatImportMethodNotFoundGetter)Module.Invoke.Invoke(1467)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatImportMethodNotFoundGetter();

        public static string FormatImportTemplateNotFound {
            get {
                try
				{
					return ((FormatImportTemplateNotFoundGetter)Module.Invoke.Invoke(1468)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatImportTemplateNotFoundGetter();

        public static string FormatIncorrectFormatInTheTitleSheet {
            get {
                try
				{
					return ((FormatIncorrectFormatInTheTitleSheetGetter)Module.Invoke.Invoke(1469)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatIncorrectFormatInTheTitleSheetGetter();

        public static string FormatMessageTooLong {
            get {
                try
				{
					return ((FormatMessageTooLongGetter)Module.Invoke.Invoke(1470)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatMessageTooLongGetter();

        public static string FormatMessageTooShort {
            get {
                try
				{
					return ((FormatMessageTooShortGetter)Module.Invoke.Invoke(1471)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatMessageTooShortGetter();

        public static string FormatProjectVersionNotSupported {
            get {
                try
				{
					return ((FormatProjectVersionNotSupportedGetter)Module.Invoke.Invoke(1472)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatProjectVersionNotSupportedGetter();

        public static string FormatRegistrationRequired {
            get {
                try
				{
					return ((FormatRegistrationRequiredGetter)Module.Invoke.Invoke(1473)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatRegistrationRequiredGetter();

        public static string FormatReportFileNotFound {
            get {
                try
				{
					return ((FormatReportFileNotFoundGetter)Module.Invoke.Invoke(1474)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatReportFileNotFoundGetter();

        public static string FormatRequestAlreadyImported {
            get {
                try
				{
					return ((FormatRequestAlreadyImportedGetter)Module.Invoke.Invoke(1475)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatRequestAlreadyImportedGetter();

        public static string FormatSaveChangesBeforeImport {
            get {
                try
				{
					return ((FormatSaveChangesBeforeImportGetter)Module.Invoke.Invoke(1476)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatSaveChangesBeforeImportGetter();

        public static string FormatSaveChangesForReport {
            get {
                try
				{
					return ((FormatSaveChangesForReportGetter)Module.Invoke.Invoke(1477)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatSaveChangesForReportGetter();

        public static string FormatSaveDocumentChanges {
            get {
                try
				{
					return ((FormatSaveDocumentChangesGetter)Module.Invoke.Invoke(1478)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatSaveDocumentChangesGetter();

        public static string FormatUnhandledExceptionHasOccurred {
            get {
                try
				{
					return ((FormatUnhandledExceptionHasOccurredGetter)Module.Invoke.Invoke(1479)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatUnhandledExceptionHasOccurredGetter();

        public static string FormatVersionFrom {
            get {
                try
				{
					return ((FormatVersionFromGetter)Module.Invoke.Invoke(1480)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatVersionFromGetter();

        public static string FormatYouAreTryingToOpenInvalidFile {
            get {
                try
				{
					return ((FormatYouAreTryingToOpenInvalidFileGetter)Module.Invoke.Invoke(1481)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string FormatYouAreTryingToOpenInvalidFileGetter();

        public static string GeneralCompetitionData {
            get {
                try
				{
					return ((GeneralCompetitionDataGetter)Module.Invoke.Invoke(1482)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string GeneralCompetitionDataGetter();

        public static string GenerateFights {
            get {
                try
				{
					return ((GenerateFightsGetter)Module.Invoke.Invoke(1483)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string GenerateFightsGetter();

        public static string GotoWebsite {
            get {
                try
				{
					return ((GotoWebsiteGetter)Module.Invoke.Invoke(1484)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string GotoWebsiteGetter();

        public static string Grid {
            get {
                try
				{
					return ((GridGetter)Module.Invoke.Invoke(1485)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string GridGetter();

        public static string GroupBy {
            get {
                try
				{
					return ((GroupByGetter)Module.Invoke.Invoke(1486)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string GroupByGetter();

        public static string Grouping {
            get {
                try
				{
					return ((GroupingGetter)Module.Invoke.Invoke(1487)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string GroupingGetter();

        public static string Grouping1 {
            get {
                try
				{
					return ((Grouping1Getter)Module.Invoke.Invoke(1488)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string Grouping1Getter();

        public static string Grouping2 {
            get {
                try
				{
					return ((Grouping2Getter)Module.Invoke.Invoke(1489)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string Grouping2Getter();

        public static string Help {
            get {
                try
				{
					return ((HelpGetter)Module.Invoke.Invoke(1490)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string HelpGetter();

        public static string HighlightInactive {
            get {
                try
				{
					return ((HighlightInactiveGetter)Module.Invoke.Invoke(1491)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string HighlightInactiveGetter();

        public static string HighlightNotes {
            get {
                try
				{
					return ((HighlightNotesGetter)Module.Invoke.Invoke(1492)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string HighlightNotesGetter();

        public static string IgnoreSortitionErrors {
            get {
                try
				{
					return ((IgnoreSortitionErrorsGetter)Module.Invoke.Invoke(1493)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string IgnoreSortitionErrorsGetter();

        public static string Import {
            get {
                try
				{
					return ((ImportGetter)Module.Invoke.Invoke(1494)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ImportGetter();

        public static string ImportFromArbitr {
            get {
                try
				{
					return ((ImportFromArbitrGetter)Module.Invoke.Invoke(1495)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ImportFromArbitrGetter();

        public static string ImportInitialData {
            get {
                try
				{
					return ((ImportInitialDataGetter)Module.Invoke.Invoke(1496)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ImportInitialDataGetter();

        public static string ImportNotExecuted {
            get {
                try
				{
					return ((ImportNotExecutedGetter)Module.Invoke.Invoke(1497)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ImportNotExecutedGetter();

        public static string ImportRequestExcel {
            get {
                try
				{
					return ((ImportRequestExcelGetter)Module.Invoke.Invoke(1498)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ImportRequestExcelGetter();

        public static string ImportRequestSite {
            get {
                try
				{
					return ((ImportRequestSiteGetter)Module.Invoke.Invoke(1499)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ImportRequestSiteGetter();

        public static string ImportResult {
            get {
                try
				{
					return ((ImportResultGetter)Module.Invoke.Invoke(1500)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ImportResultGetter();

        public static string Inactive {
            get {
                try
				{
					return ((InactiveGetter)Module.Invoke.Invoke(1501)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string InactiveGetter();

        public static string IndividualRank {
            get {
                try
				{
					return ((IndividualRankGetter)Module.Invoke.Invoke(1502)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string IndividualRankGetter();

        public static string Information {
            get {
                try
				{
					return ((InformationGetter)Module.Invoke.Invoke(1503)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string InformationGetter();

        public static string InputSearch {
            get {
                try
				{
					return ((InputSearchGetter)Module.Invoke.Invoke(1504)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string InputSearchGetter();

        public static string InstallingReports {
            get {
                try
				{
					return ((InstallingReportsGetter)Module.Invoke.Invoke(1505)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string InstallingReportsGetter();

        public static string InstallingUpdates {
            get {
                try
				{
					return ((InstallingUpdatesGetter)Module.Invoke.Invoke(1506)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string InstallingUpdatesGetter();

        public static string InstallNewVersion {
            get {
                try
				{
					return ((InstallNewVersionGetter)Module.Invoke.Invoke(1507)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string InstallNewVersionGetter();

        public static string InvalidActivitiesFileFormat {
            get {
                try
				{
					return ((InvalidActivitiesFileFormatGetter)Module.Invoke.Invoke(1508)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string InvalidActivitiesFileFormatGetter();

        public static string InvalidAttributesFileFormat {
            get {
                try
				{
					return ((InvalidAttributesFileFormatGetter)Module.Invoke.Invoke(1509)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string InvalidAttributesFileFormatGetter();

        public static string InvalidDictionariesFileFormat {
            get {
                try
				{
					return ((InvalidDictionariesFileFormatGetter)Module.Invoke.Invoke(1510)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string InvalidDictionariesFileFormatGetter();

        public static string InvalidProjectFileFormat {
            get {
                try
				{
					return ((InvalidProjectFileFormatGetter)Module.Invoke.Invoke(1511)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string InvalidProjectFileFormatGetter();

        public static string InvalidReportsFileFormat {
            get {
                try
				{
					return ((InvalidReportsFileFormatGetter)Module.Invoke.Invoke(1512)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string InvalidReportsFileFormatGetter();

        public static string InvalidRequestFileFormat {
            get {
                try
				{
					return ((InvalidRequestFileFormatGetter)Module.Invoke.Invoke(1513)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string InvalidRequestFileFormatGetter();

        public static string InvalidTablesFileFormat {
            get {
                try
				{
					return ((InvalidTablesFileFormatGetter)Module.Invoke.Invoke(1514)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string InvalidTablesFileFormatGetter();

        public static string InvertColorsDesc {
            get {
                try
				{
					return ((InvertColorsDescGetter)Module.Invoke.Invoke(1515)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string InvertColorsDescGetter();

        public static string IsDateRelated {
            get {
                try
				{
					return ((IsDateRelatedGetter)Module.Invoke.Invoke(1516)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string IsDateRelatedGetter();

        public static string IsDefault {
            get {
                try
				{
					return ((IsDefaultGetter)Module.Invoke.Invoke(1517)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string IsDefaultGetter();

        public static string Language {
            get {
                try
				{
					return ((LanguageGetter)Module.Invoke.Invoke(1518)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string LanguageGetter();

        public static string Lastname {
            get {
                try
				{
					return ((LastnameGetter)Module.Invoke.Invoke(1519)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string LastnameGetter();

        public static string Legend {
            get {
                try
				{
					return ((LegendGetter)Module.Invoke.Invoke(1520)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string LegendGetter();

        public static string LoadCompetitionFromSite {
            get {
                try
				{
					return ((LoadCompetitionFromSiteGetter)Module.Invoke.Invoke(1521)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string LoadCompetitionFromSiteGetter();

        public static string Loading {
            get {
                try
				{
					return ((LoadingGetter)Module.Invoke.Invoke(1522)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string LoadingGetter();

        public static string LoadingData {
            get {
                try
				{
					return ((LoadingDataGetter)Module.Invoke.Invoke(1523)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string LoadingDataGetter();

        public static string Location {
            get {
                try
				{
					return ((LocationGetter)Module.Invoke.Invoke(1524)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string LocationGetter();

        public static string Login {
            get {
                try
				{
					return ((LoginGetter)Module.Invoke.Invoke(1525)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string LoginGetter();

        public static string Logined {
            get {
                try
				{
					return ((LoginedGetter)Module.Invoke.Invoke(1526)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string LoginedGetter();

        public static string LoginWithHotkey {
            get {
                try
				{
					return ((LoginWithHotkeyGetter)Module.Invoke.Invoke(1527)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string LoginWithHotkeyGetter();

        public static string Lot {
            get {
                try
				{
					return ((LotGetter)Module.Invoke.Invoke(1528)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string LotGetter();

        public static string MainJudge {
            get {
                try
				{
					return ((MainJudgeGetter)Module.Invoke.Invoke(1529)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string MainJudgeGetter();

        public static string MainSecretary {
            get {
                try
				{
					return ((MainSecretaryGetter)Module.Invoke.Invoke(1530)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string MainSecretaryGetter();

        public static string Men {
            get {
                try
				{
					return ((MenGetter)Module.Invoke.Invoke(1531)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string MenGetter();

        public static string Message {
            get {
                try
				{
					return ((MessageGetter)Module.Invoke.Invoke(1532)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string MessageGetter();

        public static string MessageIsRequired {
            get {
                try
				{
					return ((MessageIsRequiredGetter)Module.Invoke.Invoke(1533)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string MessageIsRequiredGetter();

        public static string Move {
            get {
                try
				{
					return ((MoveGetter)Module.Invoke.Invoke(1534)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string MoveGetter();

        public static string MyReports {
            get {
                try
				{
					return ((MyReportsGetter)Module.Invoke.Invoke(1535)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string MyReportsGetter();

        public static string NA {
            get {
                try
				{
					return ((NAGetter)Module.Invoke.Invoke(1536)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string NAGetter();

        public static string Name {
            get {
                try
				{
					return ((NameGetter)Module.Invoke.Invoke(1537)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string NameGetter();

        public static string NameIsRequired {
            get {
                try
				{
					return ((NameIsRequiredGetter)Module.Invoke.Invoke(1538)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string NameIsRequiredGetter();

        public static string New {
            get {
                try
				{
					return ((NewGetter)Module.Invoke.Invoke(1539)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string NewGetter();

        public static string NewVersionIsAvailable {
            get {
                try
				{
					return ((NewVersionIsAvailableGetter)Module.Invoke.Invoke(1540)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string NewVersionIsAvailableGetter();

        public static string NewWithHotkey {
            get {
                try
				{
					return ((NewWithHotkeyGetter)Module.Invoke.Invoke(1541)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string NewWithHotkeyGetter();

        public static string No {
            get {
                try
				{
					return ((NoGetter)Module.Invoke.Invoke(1542)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string NoGetter();

        public static string NotAuthorized {
            get {
                try
				{
					return ((NotAuthorizedGetter)Module.Invoke.Invoke(1543)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string NotAuthorizedGetter();

        public static string Note {
            get {
                try
				{
					return ((NoteGetter)Module.Invoke.Invoke(1544)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string NoteGetter();

        public static string NotLogined {
            get {
                try
				{
					return ((NotLoginedGetter)Module.Invoke.Invoke(1545)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string NotLoginedGetter();

        public static string NotSpecified {
            get {
                try
				{
					return ((NotSpecifiedGetter)Module.Invoke.Invoke(1546)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string NotSpecifiedGetter();

        public static string Num {
            get {
                try
				{
					return ((NumGetter)Module.Invoke.Invoke(1547)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string NumGetter();

        public static string Number {
            get {
                try
				{
					return ((NumberGetter)Module.Invoke.Invoke(1548)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string NumberGetter();

        public static string NumberingType {
            get {
                try
				{
					return ((NumberingTypeGetter)Module.Invoke.Invoke(1549)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string NumberingTypeGetter();

        public static string NumberingType_CourtNumber {
            get {
                try
				{
					return ((NumberingType_CourtNumberGetter)Module.Invoke.Invoke(1550)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string NumberingType_CourtNumberGetter();

        public static string NumberingType_Manual {
            get {
                try
				{
					return ((NumberingType_ManualGetter)Module.Invoke.Invoke(1551)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string NumberingType_ManualGetter();

        public static string NumberingType_Sequential {
            get {
                try
				{
					return ((NumberingType_SequentialGetter)Module.Invoke.Invoke(1552)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string NumberingType_SequentialGetter();

        public static string NumPP {
            get {
                try
				{
					return ((NumPPGetter)Module.Invoke.Invoke(1553)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string NumPPGetter();

        public static string NumRound {
            get {
                try
				{
					return ((NumRoundGetter)Module.Invoke.Invoke(1554)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string NumRoundGetter();

        public static string OK {
            get {
                try
				{
					return ((OKGetter)Module.Invoke.Invoke(1555)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string OKGetter();

        public static string Open {
            get {
                try
				{
					return ((OpenGetter)Module.Invoke.Invoke(1556)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string OpenGetter();

        public static string OpenWithHotkey {
            get {
                try
				{
					return ((OpenWithHotkeyGetter)Module.Invoke.Invoke(1557)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string OpenWithHotkeyGetter();

        public static string Options {
            get {
                try
				{
					return ((OptionsGetter)Module.Invoke.Invoke(1558)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string OptionsGetter();

        public static string Order {
            get {
                try
				{
					return ((OrderGetter)Module.Invoke.Invoke(1559)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string OrderGetter();

        public static string Password {
            get {
                try
				{
					return ((PasswordGetter)Module.Invoke.Invoke(1560)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string PasswordGetter();

        public static string Place {
            get {
                try
				{
					return ((PlaceGetter)Module.Invoke.Invoke(1561)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string PlaceGetter();

        public static string Playground {
            get {
                try
				{
					return ((PlaygroundGetter)Module.Invoke.Invoke(1562)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string PlaygroundGetter();

        public static string Please_Wait {
            get {
                try
				{
					return ((Please_WaitGetter)Module.Invoke.Invoke(1563)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string Please_WaitGetter();

        public static string PleaseRestartTheApplication {
            get {
                try
				{
					return ((PleaseRestartTheApplicationGetter)Module.Invoke.Invoke(1564)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string PleaseRestartTheApplicationGetter();

        public static string PngFileFilter {
            get {
                try
				{
					return ((PngFileFilterGetter)Module.Invoke.Invoke(1565)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string PngFileFilterGetter();

        public static string Points {
            get {
                try
				{
					return ((PointsGetter)Module.Invoke.Invoke(1566)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string PointsGetter();

        public static string PointsAll {
            get {
                try
				{
					return ((PointsAllGetter)Module.Invoke.Invoke(1567)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string PointsAllGetter();

        public static string PointsF {
            get {
                try
				{
					return ((PointsFGetter)Module.Invoke.Invoke(1568)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string PointsFGetter();

        public static string PointsM {
            get {
                try
				{
					return ((PointsMGetter)Module.Invoke.Invoke(1569)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string PointsMGetter();

        public static string Prepare {
            get {
                try
				{
					return ((PrepareGetter)Module.Invoke.Invoke(1570)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string PrepareGetter();

        public static string Presentations {
            get {
                try
				{
					return ((PresentationsGetter)Module.Invoke.Invoke(1571)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string PresentationsGetter();

        public static string PrizePlaces {
            get {
                try
				{
					return ((PrizePlacesGetter)Module.Invoke.Invoke(1572)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string PrizePlacesGetter();

        public static string ProcessAllFights {
            get {
                try
				{
					return ((ProcessAllFightsGetter)Module.Invoke.Invoke(1573)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ProcessAllFightsGetter();

        public static string Program {
            get {
                try
				{
					return ((ProgramGetter)Module.Invoke.Invoke(1574)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ProgramGetter();

        public static string Promo {
            get {
                try
				{
					return ((PromoGetter)Module.Invoke.Invoke(1575)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string PromoGetter();

        public static string PublishingReports {
            get {
                try
				{
					return ((PublishingReportsGetter)Module.Invoke.Invoke(1576)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string PublishingReportsGetter();

        public static string PublishReports {
            get {
                try
				{
					return ((PublishReportsGetter)Module.Invoke.Invoke(1577)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string PublishReportsGetter();

        public static string QSaveChanges {
            get {
                try
				{
					return ((QSaveChangesGetter)Module.Invoke.Invoke(1578)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string QSaveChangesGetter();

        public static string Refresh {
            get {
                try
				{
					return ((RefreshGetter)Module.Invoke.Invoke(1579)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string RefreshGetter();

        public static string Refreshing {
            get {
                try
				{
					return ((RefreshingGetter)Module.Invoke.Invoke(1580)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string RefreshingGetter();

        public static string RefreshWithHotkey {
            get {
                try
				{
					return ((RefreshWithHotkeyGetter)Module.Invoke.Invoke(1581)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string RefreshWithHotkeyGetter();

        public static string Region {
            get {
                try
				{
					return ((RegionGetter)Module.Invoke.Invoke(1582)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string RegionGetter();

        public static string Remove {
            get {
                try
				{
					return ((RemoveGetter)Module.Invoke.Invoke(1583)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string RemoveGetter();

        public static string RemoveAllFights {
            get {
                try
				{
					return ((RemoveAllFightsGetter)Module.Invoke.Invoke(1584)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string RemoveAllFightsGetter();

        public static string RemoveFights {
            get {
                try
				{
					return ((RemoveFightsGetter)Module.Invoke.Invoke(1585)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string RemoveFightsGetter();

        public static string ReportDesigner {
            get {
                try
				{
					return ((ReportDesignerGetter)Module.Invoke.Invoke(1586)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ReportDesignerGetter();

        public static string Reports {
            get {
                try
				{
					return ((ReportsGetter)Module.Invoke.Invoke(1587)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ReportsGetter();

        public static string ReportsMenuReload {
            get {
                try
				{
					return ((ReportsMenuReloadGetter)Module.Invoke.Invoke(1588)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ReportsMenuReloadGetter();

        public static string ReportsPath {
            get {
                try
				{
					return ((ReportsPathGetter)Module.Invoke.Invoke(1589)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ReportsPathGetter();

        public static string ReportsPathNoExists {
            get {
                try
				{
					return ((ReportsPathNoExistsGetter)Module.Invoke.Invoke(1590)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ReportsPathNoExistsGetter();

        public static string ReportsVersionSuffix {
            get {
                try
				{
					return ((ReportsVersionSuffixGetter)Module.Invoke.Invoke(1591)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ReportsVersionSuffixGetter();

        public static string RequestCount {
            get {
                try
				{
					return ((RequestCountGetter)Module.Invoke.Invoke(1592)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string RequestCountGetter();

        public static string RequestDownload {
            get {
                try
				{
					return ((RequestDownloadGetter)Module.Invoke.Invoke(1593)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string RequestDownloadGetter();

        public static string Result {
            get {
                try
				{
					return ((ResultGetter)Module.Invoke.Invoke(1594)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ResultGetter();

        public static string Results {
            get {
                try
				{
					return ((ResultsGetter)Module.Invoke.Invoke(1595)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ResultsGetter();

        public static string Round {
            get {
                try
				{
					return ((RoundGetter)Module.Invoke.Invoke(1596)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string RoundGetter();

        public static string RoundBreak {
            get {
                try
				{
					return ((RoundBreakGetter)Module.Invoke.Invoke(1597)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string RoundBreakGetter();

        public static string RoundCount {
            get {
                try
				{
					return ((RoundCountGetter)Module.Invoke.Invoke(1598)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string RoundCountGetter();

        public static string RoundDuration {
            get {
                try
				{
					return ((RoundDurationGetter)Module.Invoke.Invoke(1599)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string RoundDurationGetter();

        public static string Russian {
            get {
                try
				{
					return ((RussianGetter)Module.Invoke.Invoke(1600)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string RussianGetter();

        public static string Save {
            get {
                try
				{
					return ((SaveGetter)Module.Invoke.Invoke(1601)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SaveGetter();

        public static string SaveAllGrids {
            get {
                try
				{
					return ((SaveAllGridsGetter)Module.Invoke.Invoke(1602)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SaveAllGridsGetter();

        public static string SaveAs {
            get {
                try
				{
					return ((SaveAsGetter)Module.Invoke.Invoke(1603)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SaveAsGetter();

        public static string SaveGrid {
            get {
                try
				{
					return ((SaveGridGetter)Module.Invoke.Invoke(1604)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SaveGridGetter();

        public static string SaveWithHotkey {
            get {
                try
				{
					return ((SaveWithHotkeyGetter)Module.Invoke.Invoke(1605)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SaveWithHotkeyGetter();

        public static string Saving {
            get {
                try
				{
					return ((SavingGetter)Module.Invoke.Invoke(1606)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SavingGetter();

        public static string Score {
            get {
                try
				{
					return ((ScoreGetter)Module.Invoke.Invoke(1607)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ScoreGetter();

        public static string Search {
            get {
                try
				{
					return ((SearchGetter)Module.Invoke.Invoke(1608)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SearchGetter();

        public static string SearchSurname {
            get {
                try
				{
					return ((SearchSurnameGetter)Module.Invoke.Invoke(1609)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SearchSurnameGetter();

        public static string SearchWithHotkey {
            get {
                try
				{
					return ((SearchWithHotkeyGetter)Module.Invoke.Invoke(1610)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SearchWithHotkeyGetter();

        public static string SecretariatFileFilter {
            get {
                try
				{
					return ((SecretariatFileFilterGetter)Module.Invoke.Invoke(1611)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SecretariatFileFilterGetter();

        public static string Select {
            get {
                try
				{
					return ((SelectGetter)Module.Invoke.Invoke(1612)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SelectGetter();

        public static string Select_Activity_Type {
            get {
                try
				{
					return ((Select_Activity_TypeGetter)Module.Invoke.Invoke(1613)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string Select_Activity_TypeGetter();

        public static string SelectAction {
            get {
                try
				{
					return ((SelectActionGetter)Module.Invoke.Invoke(1614)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SelectActionGetter();

        public static string SelectActivities {
            get {
                try
				{
					return ((SelectActivitiesGetter)Module.Invoke.Invoke(1615)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SelectActivitiesGetter();

        public static string SelectAgeCat {
            get {
                try
				{
					return ((SelectAgeCatGetter)Module.Invoke.Invoke(1616)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SelectAgeCatGetter();

        public static string SelectTeam {
            get {
                try
				{
					return ((SelectTeamGetter)Module.Invoke.Invoke(1617)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SelectTeamGetter();

        public static string Send {
            get {
                try
				{
					return ((SendGetter)Module.Invoke.Invoke(1618)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SendGetter();

        public static string SequentiallyNumbered {
            get {
                try
				{
					return ((SequentiallyNumberedGetter)Module.Invoke.Invoke(1619)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SequentiallyNumberedGetter();

        public static string SessionExpired {
            get {
                try
				{
					return ((SessionExpiredGetter)Module.Invoke.Invoke(1620)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SessionExpiredGetter();

        public static string SessionExpires {
            get {
                try
				{
					return ((SessionExpiresGetter)Module.Invoke.Invoke(1621)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SessionExpiresGetter();

        public static string Set {
            get {
                try
				{
					return ((SetGetter)Module.Invoke.Invoke(1622)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SetGetter();

        public static string SetFightOrder {
            get {
                try
				{
					return ((SetFightOrderGetter)Module.Invoke.Invoke(1623)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SetFightOrderGetter();

        public static string SetWinner {
            get {
                try
				{
					return ((SetWinnerGetter)Module.Invoke.Invoke(1624)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SetWinnerGetter();

        public static string Sex {
            get {
                try
				{
					return ((SexGetter)Module.Invoke.Invoke(1625)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SexGetter();

        public static string ShortName {
            get {
                try
				{
					return ((ShortNameGetter)Module.Invoke.Invoke(1626)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ShortNameGetter();

        public static string ShowInactive {
            get {
                try
				{
					return ((ShowInactiveGetter)Module.Invoke.Invoke(1627)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ShowInactiveGetter();

        public static string ShowInactiveFights {
            get {
                try
				{
					return ((ShowInactiveFightsGetter)Module.Invoke.Invoke(1628)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ShowInactiveFightsGetter();

        public static string ShowNumRounds {
            get {
                try
				{
					return ((ShowNumRoundsGetter)Module.Invoke.Invoke(1629)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ShowNumRoundsGetter();

        public static string ShowTechQualifDesc {
            get {
                try
				{
					return ((ShowTechQualifDescGetter)Module.Invoke.Invoke(1630)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ShowTechQualifDescGetter();

        public static string SignIn {
            get {
                try
				{
					return ((SignInGetter)Module.Invoke.Invoke(1631)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SignInGetter();

        public static string Sortition {
            get {
                try
				{
					return ((SortitionGetter)Module.Invoke.Invoke(1632)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SortitionGetter();

        public static string SortitionAll {
            get {
                try
				{
					return ((SortitionAllGetter)Module.Invoke.Invoke(1633)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SortitionAllGetter();

        public static string SortitionCheck {
            get {
                try
				{
					return ((SortitionCheckGetter)Module.Invoke.Invoke(1634)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SortitionCheckGetter();

        public static string SortitionErrors {
            get {
                try
				{
					return ((SortitionErrorsGetter)Module.Invoke.Invoke(1635)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SortitionErrorsGetter();

        public static string SortitionHasErrors {
            get {
                try
				{
					return ((SortitionHasErrorsGetter)Module.Invoke.Invoke(1636)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SortitionHasErrorsGetter();

        public static string SortitionHasNoErrors {
            get {
                try
				{
					return ((SortitionHasNoErrorsGetter)Module.Invoke.Invoke(1637)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SortitionHasNoErrorsGetter();

        public static string SpecifyDatesForImport {
            get {
                try
				{
					return ((SpecifyDatesForImportGetter)Module.Invoke.Invoke(1638)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SpecifyDatesForImportGetter();

        public static string SportClub {
            get {
                try
				{
					return ((SportClubGetter)Module.Invoke.Invoke(1639)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SportClubGetter();

        public static string SportDiscipline {
            get {
                try
				{
					return ((SportDisciplineGetter)Module.Invoke.Invoke(1640)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SportDisciplineGetter();

        public static string SportDisciplines {
            get {
                try
				{
					return ((SportDisciplinesGetter)Module.Invoke.Invoke(1641)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SportDisciplinesGetter();

        public static string SportQualif {
            get {
                try
				{
					return ((SportQualifGetter)Module.Invoke.Invoke(1642)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SportQualifGetter();

        public static string SportQualif_s {
            get {
                try
				{
					return ((SportQualif_sGetter)Module.Invoke.Invoke(1643)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SportQualif_sGetter();

        public static string SportsmanCount {
            get {
                try
				{
					return ((SportsmanCountGetter)Module.Invoke.Invoke(1644)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SportsmanCountGetter();

        public static string Sportsmans {
            get {
                try
				{
					return ((SportsmansGetter)Module.Invoke.Invoke(1645)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SportsmansGetter();

        public static string StartPage_Text {
            get {
                try
				{
					return ((StartPage_TextGetter)Module.Invoke.Invoke(1646)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string StartPage_TextGetter();

        public static string Status {
            get {
                try
				{
					return ((StatusGetter)Module.Invoke.Invoke(1647)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string StatusGetter();

        public static string Surname {
            get {
                try
				{
					return ((SurnameGetter)Module.Invoke.Invoke(1648)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SurnameGetter();

        public static string System {
            get {
                try
				{
					return ((SystemGetter)Module.Invoke.Invoke(1649)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string SystemGetter();

        public static string Table {
            get {
                try
				{
					return ((TableGetter)Module.Invoke.Invoke(1650)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string TableGetter();

        public static string Team {
            get {
                try
				{
					return ((TeamGetter)Module.Invoke.Invoke(1651)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string TeamGetter();

        public static string Teams {
            get {
                try
				{
					return ((TeamsGetter)Module.Invoke.Invoke(1652)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string TeamsGetter();

        public static string TechQualif {
            get {
                try
				{
					return ((TechQualifGetter)Module.Invoke.Invoke(1653)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string TechQualifGetter();

        public static string TechQualif_s {
            get {
                try
				{
					return ((TechQualif_sGetter)Module.Invoke.Invoke(1654)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string TechQualif_sGetter();

        public static string ThirdPlace {
            get {
                try
				{
					return ((ThirdPlaceGetter)Module.Invoke.Invoke(1655)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ThirdPlaceGetter();

        public static string ThirdPlaceDesc {
            get {
                try
				{
					return ((ThirdPlaceDescGetter)Module.Invoke.Invoke(1656)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ThirdPlaceDescGetter();

        public static string Tools {
            get {
                try
				{
					return ((ToolsGetter)Module.Invoke.Invoke(1657)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ToolsGetter();

        public static string Total {
            get {
                try
				{
					return ((TotalGetter)Module.Invoke.Invoke(1658)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string TotalGetter();

        public static string TotalRounds {
            get {
                try
				{
					return ((TotalRoundsGetter)Module.Invoke.Invoke(1659)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string TotalRoundsGetter();

        public static string Trainer1 {
            get {
                try
				{
					return ((Trainer1Getter)Module.Invoke.Invoke(1660)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string Trainer1Getter();

        public static string Trainer2 {
            get {
                try
				{
					return ((Trainer2Getter)Module.Invoke.Invoke(1661)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string Trainer2Getter();

        public static string Trainer3 {
            get {
                try
				{
					return ((Trainer3Getter)Module.Invoke.Invoke(1662)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string Trainer3Getter();

        public static string Trainers {
            get {
                try
				{
					return ((TrainersGetter)Module.Invoke.Invoke(1663)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string TrainersGetter();

        public static string UnhandledException {
            get {
                try
				{
					return ((UnhandledExceptionGetter)Module.Invoke.Invoke(1664)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string UnhandledExceptionGetter();

        public static string UpdateReports {
            get {
                try
				{
					return ((UpdateReportsGetter)Module.Invoke.Invoke(1665)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string UpdateReportsGetter();

        public static string UpdatingDbToLastVersion {
            get {
                try
				{
					return ((UpdatingDbToLastVersionGetter)Module.Invoke.Invoke(1666)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string UpdatingDbToLastVersionGetter();

        public static string User {
            get {
                try
				{
					return ((UserGetter)Module.Invoke.Invoke(1667)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string UserGetter();

        public static string UseVerticalGrid {
            get {
                try
				{
					return ((UseVerticalGridGetter)Module.Invoke.Invoke(1668)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string UseVerticalGridGetter();

        public static string ValueFrom {
            get {
                try
				{
					return ((ValueFromGetter)Module.Invoke.Invoke(1669)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ValueFromGetter();

        public static string ValueTo {
            get {
                try
				{
					return ((ValueToGetter)Module.Invoke.Invoke(1670)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ValueToGetter();

        public static string View {
            get {
                try
				{
					return ((ViewGetter)Module.Invoke.Invoke(1671)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string ViewGetter();

        public static string WeightCat {
            get {
                try
				{
					return ((WeightCatGetter)Module.Invoke.Invoke(1672)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string WeightCatGetter();

        public static string Win {
            get {
                try
				{
					return ((WinGetter)Module.Invoke.Invoke(1673)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string WinGetter();

        public static string WinCount {
            get {
                try
				{
					return ((WinCountGetter)Module.Invoke.Invoke(1674)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string WinCountGetter();

        public static string Winner {
            get {
                try
				{
					return ((WinnerGetter)Module.Invoke.Invoke(1675)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string WinnerGetter();

        public static string WinReason {
            get {
                try
				{
					return ((WinReasonGetter)Module.Invoke.Invoke(1676)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string WinReasonGetter();

        public static string WinReasons {
            get {
                try
				{
					return ((WinReasonsGetter)Module.Invoke.Invoke(1677)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string WinReasonsGetter();

        public static string WithoutDiscipline {
            get {
                try
				{
					return ((WithoutDisciplineGetter)Module.Invoke.Invoke(1678)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string WithoutDisciplineGetter();

        public static string Women {
            get {
                try
				{
					return ((WomenGetter)Module.Invoke.Invoke(1679)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string WomenGetter();

        public static string YourEmail {
            get {
                try
				{
					return ((YourEmailGetter)Module.Invoke.Invoke(1680)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string YourEmailGetter();

        public static string YourMessage {
            get {
                try
				{
					return ((YourMessageGetter)Module.Invoke.Invoke(1681)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string YourMessageGetter();

        public static string YourMessageHasBeenSent {
            get {
                try
				{
					return ((YourMessageHasBeenSentGetter)Module.Invoke.Invoke(1682)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string YourMessageHasBeenSentGetter();

        public static string YourName {
            get {
                try
				{
					return ((YourNameGetter)Module.Invoke.Invoke(1683)).Invoke();
				}
				catch
				{
					throw;
				}
            }
        }

        private delegate string YourNameGetter();
    }
}
