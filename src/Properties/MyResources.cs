/*
 * Serves display text from one shared object that views can bind to or read. Each getter passes a
 * literal key, spelled the same as its property, to UITexts.ResourceManager.GetString, wraps the
 * result in Convert.ToString and stores nothing, so every read repeats the lookup. One static
 * instance is created during the type's static initialization and handed out by the static
 * ResourceManager property. Because no getter caches, refreshing the text only needs a
 * notification. OnPropertyChanged raises the INotifyPropertyChanged event for a named property.
 * RaisePropertiesChanged raises a separate, nameless event. Nothing here forces an order of calls.
 */
using System;
using System.ComponentModel;
using System.Text;

namespace GaldeDex.Properties
{
    /// <summary>
    /// Implements INotifyPropertyChanged even though every string property is get-only; the only
    /// way a listener learns that text should be re-read is an outside call to OnPropertyChanged or
    /// RaisePropertiesChanged. The implicit public constructor still allows extra instances, and
    /// each one has its own events, so a notification raised on one of them never reaches handlers
    /// attached to the shared instance.
    /// </summary>
    public class MyResources: INotifyPropertyChanged
    {

        /// <summary>
        /// Raised only by OnPropertyChanged; no getter or other member raises it, so reading a
        /// property never notifies anyone.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Independent of PropertyChanged: raising one does not raise the other, so a listener that
        /// watches only the INotifyPropertyChanged event will not react when this one fires.
        /// </summary>
        public event EventHandler PropertiesChanged;

        /// <summary>
        /// Public, so outside code chooses when the displayed text must be fetched again. The name
        /// is passed on unchecked; nothing confirms it matches a property here. Under the usual
        /// convention for this interface, followed by WPF bindings, a null or empty name means all
        /// properties changed, which makes bound targets call every getter again.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            // The handler list is copied to a local before the null test. If the last handler is
            // removed on another thread between the test and the call, the call still uses the
            // copy and never invokes a null delegate.
            var temp = PropertyChanged;
            if (temp != null)
            {
                // The sender is this instance, so a handler that re-reads the named property gets
                // a fresh lookup result, because the getters keep no cached value.
                temp(this, new PropertyChangedEventArgs(propertyName));
            }
        }        

        /// <summary>
        /// Built by the static field initializer, so it already exists the first time the static
        /// ResourceManager property is read. Nothing in this class assigns the field again, so
        /// every caller of that property gets the same object and the same event handler lists.
        /// </summary>
        private static MyResources resourceMan = new MyResources();

        /// <summary>
        /// The name matches UITexts.ResourceManager, but this member returns a MyResources
        /// instance, not the object that does the lookups. Binding to this shared instance is what
        /// lets one notification refresh every bound text at once.
        /// </summary>
        public static MyResources ResourceManager
        {
            get
            {
                return resourceMan;
            }
        }        

        /// <summary>
        /// There is no setter, so bindings to this property can only read it. Any two-way binding
        /// would have no way to write a value back.
        /// </summary>
        public string AboutProgram
        {
            get
            {
                // Pattern shared by every getter: the literal key goes to
                // UITexts.ResourceManager.GetString, and Convert.ToString turns the result into a
                // string. If GetString already returns a string, Convert.ToString returns that
                // same instance, null included, so this step adds no fallback text. The key is a
                // plain literal, not nameof, so renaming the property leaves the key unchanged,
                // and the reverse is also true.
                return Convert.ToString(UITexts.ResourceManager.GetString("AboutProgram"));
            }
        }        

        public string Absence
        {
            get
            {
                // Nothing is cached, so code that reads this in a loop or from many bindings
                // performs one lookup per read. Keeping a local copy is up to the caller.
                return Convert.ToString(UITexts.ResourceManager.GetString("Absence"));
            }
        }

        public string Active
        {
            get
            {
                // Active and Inactive are separate keys. Neither getter derives one text from the
                // other, for example by negation, so each entry must exist in the store on its
                // own.
                return Convert.ToString(UITexts.ResourceManager.GetString("Active"));
            }
        }

        public string Activity
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Activity"));
            }
        }

        public string ActivityCanNotBeCreated
        {
            get
            {
                // Returns text only. The getter does not inspect any activity or error state, so
                // what the wording claims depends entirely on where a caller shows it.
                return Convert.ToString(UITexts.ResourceManager.GetString("ActivityCanNotBeCreated"));
            }
        }

        public string ActivityLoadingErrorHasOccurred
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("ActivityLoadingErrorHasOccurred"));
            }
        }

        public string ActivityParameters
        {
            get
            {
                // ActivityParameters, Activity and SelectActivities use three unrelated keys.
                // Editing the stored text for one leaves the other two as they were.
                return Convert.ToString(UITexts.ResourceManager.GetString("ActivityParameters"));
            }
        }

        public string Add
        {
            get
            {
                // Short keys such as Add, Edit and Delete are looked up exactly as written.
                // Matching is done by the lookup object, so the letter case the store needs is
                // whatever that object applies.
                return Convert.ToString(UITexts.ResourceManager.GetString("Add"));
            }
        }

        public string AgeCat
        {
            get
            {
                // AgeCat, AgeCategories, AgeCatNotSelected and SelectAgeCat are four separate
                // lookups. None is built from another by appending words, so every one needs its
                // own stored entry.
                return Convert.ToString(UITexts.ResourceManager.GetString("AgeCat"));
            }
        }

        public string AgeCategories
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("AgeCategories"));
            }
        }

        public string AgeCatNotSelected
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("AgeCatNotSelected"));
            }
        }

        public string AgeFrom
        {
            get
            {
                // AgeFrom and AgeTo are paired labels fetched independently. This class never
                // joins them or checks any age range; it only supplies the words.
                return Convert.ToString(UITexts.ResourceManager.GetString("AgeFrom"));
            }
        }

        public string AgeTo
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("AgeTo"));
            }
        }

        public string All
        {
            get
            {
                // All is its own key. AllCourts and AllDays below are separate entries rather than
                // this text combined with Courts or Days, so their wording can differ.
                return Convert.ToString(UITexts.ResourceManager.GetString("All"));
            }
        }

        public string AllCourts
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("AllCourts"));
            }
        }

        public string AllDays
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("AllDays"));
            }
        }

        public string AnErrorHasOccurred
        {
            get
            {
                // This generic error text does not depend on any exception. The Format-prefixed
                // error properties further down are distinct keys and are not built from this one.
                return Convert.ToString(UITexts.ResourceManager.GetString("AnErrorHasOccurred"));
            }
        }

        public string Apply
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Apply"));
            }
        }

        public string AppTitle
        {
            get
            {
                // Read on every access like the rest, so a window title bound here shows the new
                // text as soon as a notification names AppTitle, or names no property at all.
                return Convert.ToString(UITexts.ResourceManager.GetString("AppTitle"));
            }
        }

        public string ArbitrFileFilter
        {
            get
            {
                // Returned whole. The getter neither builds nor validates any file-filter syntax,
                // so a dialog given this value gets exactly the stored text. ExcelFileFilter,
                // PngFileFilter and SecretariatFileFilter behave the same way.
                return Convert.ToString(UITexts.ResourceManager.GetString("ArbitrFileFilter"));
            }
        }

        public string AreYouSureYouWantToPublishReports
        {
            get
            {
                // Only the question text is produced. Whether a prompt is shown and what a reply
                // does are outside this getter.
                return Convert.ToString(UITexts.ResourceManager.GetString("AreYouSureYouWantToPublishReports"));
            }
        }

        public string AreYouSureYouWantToUpdateReports
        {
            get
            {
                // Paired with the publish question above through a separate key. The two share no
                // stored text.
                return Convert.ToString(UITexts.ResourceManager.GetString("AreYouSureYouWantToUpdateReports"));
            }
        }

        public string AttemptCount
        {
            get
            {
                // AttemptCount and AttemptProxyHasErrors are unrelated lookups despite the shared
                // prefix. Nothing here counts attempts or checks a proxy.
                return Convert.ToString(UITexts.ResourceManager.GetString("AttemptCount"));
            }
        }

        public string AttemptProxyHasErrors
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("AttemptProxyHasErrors"));
            }
        }

        public string AuthorizationRequired
        {
            get
            {
                // AuthorizationRequired, NotAuthorized, Logined and NotLogined are four separate
                // keys. The class holds no sign-in state, so it cannot choose between them.
                return Convert.ToString(UITexts.ResourceManager.GetString("AuthorizationRequired"));
            }
        }

        public string BindingWait
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("BindingWait"));
            }
        }

        public string Birthdate
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Birthdate"));
            }
        }

        public string Cancel
        {
            get
            {
                // Cancel, OK, Yes-style and No texts are looked up one by one. Any dialog that
                // needs a matching set must read each property itself.
                return Convert.ToString(UITexts.ResourceManager.GetString("Cancel"));
            }
        }

        public string CanNotFindRequestTable
        {
            get
            {
                // Text only. No request table is searched here.
                return Convert.ToString(UITexts.ResourceManager.GetString("CanNotFindRequestTable"));
            }
        }

        public string CheckForUpdates
        {
            get
            {
                // CheckForUpdates and CheckingForUpdates differ by one word and are separate
                // lookups. Neither one starts or reports an update check.
                return Convert.ToString(UITexts.ResourceManager.GetString("CheckForUpdates"));
            }
        }

        public string CheckingForUpdates
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("CheckingForUpdates"));
            }
        }

        public string CheckingSystemTables
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("CheckingSystemTables"));
            }
        }

        public string CheckingTableShemes
        {
            get
            {
                // The key keeps exactly the spelling used in the property name. Changing either
                // spelling on its own makes the lookup use a key that the store may not contain.
                return Convert.ToString(UITexts.ResourceManager.GetString("CheckingTableShemes"));
            }
        }

        public string City
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("City"));
            }
        }

        public string Clear
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Clear"));
            }
        }

        public string ClearSortition
        {
            get
            {
                // ClearSortition, Sortition, SortitionAll and SortitionCheck are unrelated
                // entries. None of these getters performs or clears anything.
                return Convert.ToString(UITexts.ResourceManager.GetString("ClearSortition"));
            }
        }

        public string Close
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Close"));
            }
        }

        public string Club
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Club"));
            }
        }

        public string Command
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Command"));
            }
        }

        public string CommandRank
        {
            get
            {
                // CommandRank and CommandRankAll are fetched separately, so the All variant is not
                // this text with a suffix added here.
                return Convert.ToString(UITexts.ResourceManager.GetString("CommandRank"));
            }
        }

        public string CommandRankAll
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("CommandRankAll"));
            }
        }

        public string CommandResult
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("CommandResult"));
            }
        }

        public string CommonResult
        {
            get
            {
                // CommonResult, CommandResult, Result and Results are four keys. A change to one
                // stored string does not reach the others.
                return Convert.ToString(UITexts.ResourceManager.GetString("CommonResult"));
            }
        }

        public string Competition
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Competition"));
            }
        }

        public string CompetitionData
        {
            get
            {
                // CompetitionData and GeneralCompetitionData are distinct lookups with no shared
                // source in this class.
                return Convert.ToString(UITexts.ResourceManager.GetString("CompetitionData"));
            }
        }

        public string CompetitionDates
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("CompetitionDates"));
            }
        }

        public string CompetitionDay
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("CompetitionDay"));
            }
        }

        public string CompetitionLevel
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("CompetitionLevel"));
            }
        }

        public string CompetitionMainJudge
        {
            get
            {
                // CompetitionMainJudge and MainJudge, like CompetitionMainSecretary and
                // MainSecretary, are separate keys. The longer name is not made by prefixing the
                // shorter text.
                return Convert.ToString(UITexts.ResourceManager.GetString("CompetitionMainJudge"));
            }
        }

        public string CompetitionMainSecretary
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("CompetitionMainSecretary"));
            }
        }

        public string CompetitionName
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("CompetitionName"));
            }
        }

        public string CompetitionPlace
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("CompetitionPlace"));
            }
        }

        public string CompetitionResults
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("CompetitionResults"));
            }
        }

        public string CompetitionType_Club
        {
            get
            {
                // First of four CompetitionType_ properties, each a separate lookup. This class
                // has no member that picks one of them from a value, so whoever chooses the label
                // must read the matching property.
                return Convert.ToString(UITexts.ResourceManager.GetString("CompetitionType_Club"));
            }
        }

        public string CompetitionType_International
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("CompetitionType_International"));
            }
        }

        public string CompetitionType_Nationwide
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("CompetitionType_Nationwide"));
            }
        }

        public string CompetitionType_Regional
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("CompetitionType_Regional"));
            }
        }

        public string Confirm
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Confirm"));
            }
        }

        public string ConfirmDeletion
        {
            get
            {
                // Returns wording only. No deletion happens and nothing is confirmed here.
                return Convert.ToString(UITexts.ResourceManager.GetString("ConfirmDeletion"));
            }
        }

        public string Country
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Country"));
            }
        }

        public string Court
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Court"));
            }
        }

        public string CourtCount
        {
            get
            {
                // CourtCount, Courts and Court are independent keys. Plural or count wording is
                // not derived from the singular text.
                return Convert.ToString(UITexts.ResourceManager.GetString("CourtCount"));
            }
        }

        public string Courts
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Courts"));
            }
        }

        public string Creation
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Creation"));
            }
        }

        public string DateFrom
        {
            get
            {
                // DateFrom and DateTo mirror AgeFrom and AgeTo: two plain lookups with no check on
                // any range.
                return Convert.ToString(UITexts.ResourceManager.GetString("DateFrom"));
            }
        }

        public string Dates
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Dates"));
            }
        }

        public string DatesNotSpecified
        {
            get
            {
                // DatesNotSpecified is distinct from NotSpecified further down. Each needs its own
                // entry.
                return Convert.ToString(UITexts.ResourceManager.GetString("DatesNotSpecified"));
            }
        }

        public string DateTo
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("DateTo"));
            }
        }

        public string Day
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Day"));
            }
        }

        public string DayCount
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("DayCount"));
            }
        }

        public string DebugMode
        {
            get
            {
                // Only a label is read. The getter neither reads nor switches any debug setting.
                return Convert.ToString(UITexts.ResourceManager.GetString("DebugMode"));
            }
        }

        public string Delete
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Delete"));
            }
        }

        public string Denominator
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Denominator"));
            }
        }

        public string Department
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Department"));
            }
        }

        public string Description
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Description"));
            }
        }

        public string Directories
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Directories"));
            }
        }

        public string Document_New
        {
            get
            {
                // The underscore is part of both the property name and the key string. Bindings
                // that use the property name and lookups that use the key must both keep it.
                return Convert.ToString(UITexts.ResourceManager.GetString("Document_New"));
            }
        }

        public string DocumentTypeIsNotSupported
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("DocumentTypeIsNotSupported"));
            }
        }

        public string Done
        {
            get
            {
                // Done is a one-word key fetched on demand. Status-style texts such as Loading,
                // Saving and Refreshing work the same way and track no progress themselves.
                return Convert.ToString(UITexts.ResourceManager.GetString("Done"));
            }
        }

        public string DownloadingUpdates
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("DownloadingUpdates"));
            }
        }

        public string Edit
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Edit"));
            }
        }

        public string EditFight
        {
            get
            {
                // EditFight and EditFightsDesc are separate entries. The Desc variant is not this
                // text with more added here.
                return Convert.ToString(UITexts.ResourceManager.GetString("EditFight"));
            }
        }

        public string EditFightsDesc
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("EditFightsDesc"));
            }
        }

        public string Edition
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Edition"));
            }
        }

        public string Email
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Email"));
            }
        }

        public string EmailHasInvalidFormat
        {
            get
            {
                // EmailHasInvalidFormat and EmailIsRequired are message texts only. No address is
                // checked in this class.
                return Convert.ToString(UITexts.ResourceManager.GetString("EmailHasInvalidFormat"));
            }
        }

        public string EmailIsRequired
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("EmailIsRequired"));
            }
        }

        public string Empty
        {
            get
            {
                // A property named Empty lives in this class. RaisePropertiesChanged writes
                // EventArgs.Empty with its type name in front, so that use is not resolved to this
                // property.
                return Convert.ToString(UITexts.ResourceManager.GetString("Empty"));
            }
        }

        public string English
        {
            get
            {
                // English and Russian return label text. Nothing here changes which language the
                // lookup uses. If the lookup's source changes, bound text updates only after one
                // of the notification methods runs.
                return Convert.ToString(UITexts.ResourceManager.GetString("English"));
            }
        }

        public string Error
        {
            get
            {
                // Error, Information and Message are three generic labels, each an independent
                // lookup.
                return Convert.ToString(UITexts.ResourceManager.GetString("Error"));
            }
        }

        public string ExcelFileFilter
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("ExcelFileFilter"));
            }
        }

        public string Exit
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Exit"));
            }
        }

        public string ExportData
        {
            get
            {
                // ExportData, ExportDataSite, ExportFiles and ExportFilesSite are four separate
                // keys. The Site variants are not built by adding a word to the plain ones.
                return Convert.ToString(UITexts.ResourceManager.GetString("ExportData"));
            }
        }

        public string ExportDataSite
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("ExportDataSite"));
            }
        }

        public string ExportFiles
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("ExportFiles"));
            }
        }

        public string ExportFilesSite
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("ExportFilesSite"));
            }
        }

        public string ExportToArbitr
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("ExportToArbitr"));
            }
        }

        public string FeatureNotification
        {
            get
            {
                // Text only. No feature is tested and no notification is raised from here.
                return Convert.ToString(UITexts.ResourceManager.GetString("FeatureNotification"));
            }
        }

        public string FedOkrug
        {
            get
            {
                // The odd name is used as it stands. Key and property must stay identical for
                // bindings by name to line up with the lookup.
                return Convert.ToString(UITexts.ResourceManager.GetString("FedOkrug"));
            }
        }

        public string Feedback
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Feedback"));
            }
        }

        public string FightBreak
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FightBreak"));
            }
        }

        public string FightCount
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FightCount"));
            }
        }

        public string FightLoserDescription
        {
            get
            {
                // FightLoserDescription and FightWinnerDescription are fetched separately. No
                // fight result is read to choose between them.
                return Convert.ToString(UITexts.ResourceManager.GetString("FightLoserDescription"));
            }
        }

        public string FightNotFound
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FightNotFound"));
            }
        }

        public string FightNum
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FightNum"));
            }
        }

        public string FightOrder
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FightOrder"));
            }
        }

        public string Fights
        {
            get
            {
                // Fights, FightCount, FightNum and FightOrder share a prefix but no stored text.
                return Convert.ToString(UITexts.ResourceManager.GetString("Fights"));
            }
        }

        public string FightWinnerDescription
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FightWinnerDescription"));
            }
        }

        public string File
        {
            get
            {
                // A member named File hides any type called File for unqualified names used inside
                // this class body. A type of that name would need its namespace written in front
                // if it were used here.
                return Convert.ToString(UITexts.ResourceManager.GetString("File"));
            }
        }

        public string FileCreatedInNewerVersion
        {
            get
            {
                // Returns a message only. No file or version is opened or compared here.
                return Convert.ToString(UITexts.ResourceManager.GetString("FileCreatedInNewerVersion"));
            }
        }

        public string FileNotFound
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FileNotFound"));
            }
        }

        public string Final
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Final"));
            }
        }

        public string FIO
        {
            get
            {
                // FIO and FIO2 are separate keys taken as written. The getter says nothing about
                // how they differ beyond that.
                return Convert.ToString(UITexts.ResourceManager.GetString("FIO"));
            }
        }

        public string FIO2
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FIO2"));
            }
        }

        public string Firstname
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Firstname"));
            }
        }

        public string FirstTrainer
        {
            get
            {
                // FirstTrainer is its own entry, apart from Trainer1, Trainer2 and Trainer3
                // further down. Changing one does not change the others.
                return Convert.ToString(UITexts.ResourceManager.GetString("FirstTrainer"));
            }
        }

        public string FormatAnErrorHasOccuredWhileActivityCreation
        {
            get
            {
                // First of the Format-prefixed properties. The getter applies no string
                // formatting: the stored text comes back raw, and any filling in of values is left
                // to the caller, who must pass exactly what that text expects.
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatAnErrorHasOccuredWhileActivityCreation"));
            }
        }

        public string FormatAnErrorHasOccuredWhileDocumentSaving
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatAnErrorHasOccuredWhileDocumentSaving"));
            }
        }

        public string FormatAnErrorHasOccuredWhileFileCreation
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatAnErrorHasOccuredWhileFileCreation"));
            }
        }

        public string FormatAnErrorHasOccuredWhileFileOpening
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatAnErrorHasOccuredWhileFileOpening"));
            }
        }

        public string FormatAnErrorHasOccuredWhileRefreshing
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatAnErrorHasOccuredWhileRefreshing"));
            }
        }

        public string FormatAnErrorHasOccurredWhileExport
        {
            get
            {
                // FormatAnErrorHasOccurredWhileExport and the Import and Saving variants below are
                // spelled with a double r in the key, while the other error keys above use a
                // single one. Each key must match its own stored entry exactly.
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatAnErrorHasOccurredWhileExport"));
            }
        }

        public string FormatAnErrorHasOccurredWhileImport
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatAnErrorHasOccurredWhileImport"));
            }
        }

        public string FormatAnErrorHasOccurredWhileSaving
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatAnErrorHasOccurredWhileSaving"));
            }
        }

        public string FormatAreYouSureYouWantToGenerateFights
        {
            get
            {
                // As with the other Format texts, the question is returned without any counts or
                // names inserted.
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatAreYouSureYouWantToGenerateFights"));
            }
        }

        public string FormatAreYouSureYouWantToInstallNewVersion
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatAreYouSureYouWantToInstallNewVersion"));
            }
        }

        public string FormatAreYouSureYouWantToRemoveAgesForFights
        {
            get
            {
                // The Remove questions for ages, disciplines, sportsmans, teams and win reasons
                // are separate keys, each in a Fights or Teams variant where one exists. None is
                // derived from a common template here.
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatAreYouSureYouWantToRemoveAgesForFights"));
            }
        }

        public string FormatAreYouSureYouWantToRemoveAgesForTeams
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatAreYouSureYouWantToRemoveAgesForTeams"));
            }
        }

        public string FormatAreYouSureYouWantToRemoveAllFights
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatAreYouSureYouWantToRemoveAllFights"));
            }
        }

        public string FormatAreYouSureYouWantToRemoveDisciplinesForFights
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatAreYouSureYouWantToRemoveDisciplinesForFights"));
            }
        }

        public string FormatAreYouSureYouWantToRemoveDisciplinesForTeams
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatAreYouSureYouWantToRemoveDisciplinesForTeams"));
            }
        }

        public string FormatAreYouSureYouWantToRemoveFights
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatAreYouSureYouWantToRemoveFights"));
            }
        }

        public string FormatAreYouSureYouWantToRemoveSportsmans
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatAreYouSureYouWantToRemoveSportsmans"));
            }
        }

        public string FormatAreYouSureYouWantToRemoveSportsmansForFights
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatAreYouSureYouWantToRemoveSportsmansForFights"));
            }
        }

        public string FormatAreYouSureYouWantToRemoveTeams
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatAreYouSureYouWantToRemoveTeams"));
            }
        }

        public string FormatAreYouSureYouWantToRemoveTeamsForFights
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatAreYouSureYouWantToRemoveTeamsForFights"));
            }
        }

        public string FormatAreYouSureYouWantToRemoveWinReasons
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatAreYouSureYouWantToRemoveWinReasons"));
            }
        }

        public string FormatCantLoadActivity
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatCantLoadActivity"));
            }
        }

        public string FormatFileNotExistOrInvalid
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatFileNotExistOrInvalid"));
            }
        }

        public string FormatFromTo
        {
            get
            {
                // Returned without formatting, so any range endpoints must be inserted by the
                // caller.
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatFromTo"));
            }
        }

        public string FormatImportedSportsmans
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatImportedSportsmans"));
            }
        }

        public string FormatImportMethodNotFound
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatImportMethodNotFound"));
            }
        }

        public string FormatImportTemplateNotFound
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatImportTemplateNotFound"));
            }
        }

        public string FormatIncorrectFormatInTheTitleSheet
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatIncorrectFormatInTheTitleSheet"));
            }
        }

        public string FormatMessageTooLong
        {
            get
            {
                // FormatMessageTooLong and FormatMessageTooShort are message templates only. No
                // message length is measured here.
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatMessageTooLong"));
            }
        }

        public string FormatMessageTooShort
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatMessageTooShort"));
            }
        }

        public string FormatProjectVersionNotSupported
        {
            get
            {
                // No project version is read or compared. The template comes back exactly as
                // stored.
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatProjectVersionNotSupported"));
            }
        }

        public string FormatRegistrationRequired
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatRegistrationRequired"));
            }
        }

        public string FormatReportFileNotFound
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatReportFileNotFound"));
            }
        }

        public string FormatRequestAlreadyImported
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatRequestAlreadyImported"));
            }
        }

        public string FormatSaveChangesBeforeImport
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatSaveChangesBeforeImport"));
            }
        }

        public string FormatSaveChangesForReport
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatSaveChangesForReport"));
            }
        }

        public string FormatSaveDocumentChanges
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatSaveDocumentChanges"));
            }
        }

        public string FormatUnhandledExceptionHasOccurred
        {
            get
            {
                // FormatUnhandledExceptionHasOccurred and UnhandledException further down are
                // different keys. The Format one is not the plain one with a placeholder added.
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatUnhandledExceptionHasOccurred"));
            }
        }

        public string FormatVersionFrom
        {
            get
            {
                // Text only. No version value is looked up or inserted by this getter.
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatVersionFrom"));
            }
        }

        public string FormatYouAreTryingToOpenInvalidFile
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("FormatYouAreTryingToOpenInvalidFile"));
            }
        }

        public string GeneralCompetitionData
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("GeneralCompetitionData"));
            }
        }

        public string GenerateFights
        {
            get
            {
                // GenerateFights is a label. The confirmation template for the same action is
                // FormatAreYouSureYouWantToGenerateFights above, a separate key.
                return Convert.ToString(UITexts.ResourceManager.GetString("GenerateFights"));
            }
        }

        public string GotoWebsite
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("GotoWebsite"));
            }
        }

        public string Grid
        {
            get
            {
                // Grid and UseVerticalGrid are independent lookups. No layout choice is stored
                // here.
                return Convert.ToString(UITexts.ResourceManager.GetString("Grid"));
            }
        }

        public string GroupBy
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("GroupBy"));
            }
        }

        public string Grouping
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Grouping"));
            }
        }

        public string Grouping1
        {
            get
            {
                // Grouping, Grouping1 and Grouping2 are three keys taken as written. The numbers
                // are part of the key strings, not an index the getter computes.
                return Convert.ToString(UITexts.ResourceManager.GetString("Grouping1"));
            }
        }

        public string Grouping2
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Grouping2"));
            }
        }

        public string Help
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Help"));
            }
        }

        public string HighlightInactive
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("HighlightInactive"));
            }
        }

        public string HighlightNotes
        {
            get
            {
                // HighlightNotes and HighlightInactive are option labels. The getters keep no
                // option value.
                return Convert.ToString(UITexts.ResourceManager.GetString("HighlightNotes"));
            }
        }

        public string IgnoreSortitionErrors
        {
            get
            {
                // Only the label comes back. Sortition errors are neither ignored nor collected
                // here.
                return Convert.ToString(UITexts.ResourceManager.GetString("IgnoreSortitionErrors"));
            }
        }

        public string Import
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Import"));
            }
        }

        public string ImportFromArbitr
        {
            get
            {
                // ImportFromArbitr, ImportInitialData, ImportRequestExcel and ImportRequestSite
                // each have their own key. Import alone is a further separate entry.
                return Convert.ToString(UITexts.ResourceManager.GetString("ImportFromArbitr"));
            }
        }

        public string ImportInitialData
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("ImportInitialData"));
            }
        }

        public string ImportNotExecuted
        {
            get
            {
                // ImportNotExecuted and ImportResult report nothing by themselves. The getters
                // return fixed stored text, whatever any import did.
                return Convert.ToString(UITexts.ResourceManager.GetString("ImportNotExecuted"));
            }
        }

        public string ImportRequestExcel
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("ImportRequestExcel"));
            }
        }

        public string ImportRequestSite
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("ImportRequestSite"));
            }
        }

        public string ImportResult
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("ImportResult"));
            }
        }

        public string Inactive
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Inactive"));
            }
        }

        public string IndividualRank
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("IndividualRank"));
            }
        }

        public string Information
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Information"));
            }
        }

        public string InputSearch
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("InputSearch"));
            }
        }

        public string InstallingReports
        {
            get
            {
                // InstallingReports and InstallingUpdates are separate status texts, and
                // InstallNewVersion is yet another key.
                return Convert.ToString(UITexts.ResourceManager.GetString("InstallingReports"));
            }
        }

        public string InstallingUpdates
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("InstallingUpdates"));
            }
        }

        public string InstallNewVersion
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("InstallNewVersion"));
            }
        }

        public string InvalidActivitiesFileFormat
        {
            get
            {
                // The Invalid...FileFormat properties are seven parallel lookups, for activities,
                // attributes, dictionaries, project, reports, request and tables. None checks a
                // file.
                return Convert.ToString(UITexts.ResourceManager.GetString("InvalidActivitiesFileFormat"));
            }
        }

        public string InvalidAttributesFileFormat
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("InvalidAttributesFileFormat"));
            }
        }

        public string InvalidDictionariesFileFormat
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("InvalidDictionariesFileFormat"));
            }
        }

        public string InvalidProjectFileFormat
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("InvalidProjectFileFormat"));
            }
        }

        public string InvalidReportsFileFormat
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("InvalidReportsFileFormat"));
            }
        }

        public string InvalidRequestFileFormat
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("InvalidRequestFileFormat"));
            }
        }

        public string InvalidTablesFileFormat
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("InvalidTablesFileFormat"));
            }
        }

        public string InvertColorsDesc
        {
            get
            {
                // InvertColorsDesc, ShowTechQualifDesc and ThirdPlaceDesc are Desc keys stored
                // apart from their base labels.
                return Convert.ToString(UITexts.ResourceManager.GetString("InvertColorsDesc"));
            }
        }

        public string IsDateRelated
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("IsDateRelated"));
            }
        }

        public string IsDefault
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("IsDefault"));
            }
        }

        public string Language
        {
            get
            {
                // Language returns a label. It is not the active language setting.
                return Convert.ToString(UITexts.ResourceManager.GetString("Language"));
            }
        }

        public string Lastname
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Lastname"));
            }
        }

        public string Legend
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Legend"));
            }
        }

        public string LoadCompetitionFromSite
        {
            get
            {
                // LoadCompetitionFromSite, Loading and LoadingData are three independent entries.
                return Convert.ToString(UITexts.ResourceManager.GetString("LoadCompetitionFromSite"));
            }
        }

        public string Loading
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Loading"));
            }
        }

        public string LoadingData
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("LoadingData"));
            }
        }

        public string Location
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Location"));
            }
        }

        public string Login
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Login"));
            }
        }

        public string Logined
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Logined"));
            }
        }

        public string LoginWithHotkey
        {
            get
            {
                // The WithHotkey properties add no shortcut themselves. Any key hint shown comes
                // entirely from the stored text, and NewWithHotkey, OpenWithHotkey,
                // RefreshWithHotkey, SaveWithHotkey and SearchWithHotkey follow the same rule.
                return Convert.ToString(UITexts.ResourceManager.GetString("LoginWithHotkey"));
            }
        }

        public string Lot
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Lot"));
            }
        }

        public string MainJudge
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("MainJudge"));
            }
        }

        public string MainSecretary
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("MainSecretary"));
            }
        }

        public string Men
        {
            get
            {
                // Men and Women are separate keys. No sex value is mapped to a label here.
                return Convert.ToString(UITexts.ResourceManager.GetString("Men"));
            }
        }

        public string Message
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Message"));
            }
        }

        public string MessageIsRequired
        {
            get
            {
                // MessageIsRequired and NameIsRequired are texts only. No field is validated in
                // this class.
                return Convert.ToString(UITexts.ResourceManager.GetString("MessageIsRequired"));
            }
        }

        public string Move
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Move"));
            }
        }

        public string MyReports
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("MyReports"));
            }
        }

        public string NA
        {
            get
            {
                // The two-letter key is used exactly as written. The getter gives it no meaning
                // beyond the lookup.
                return Convert.ToString(UITexts.ResourceManager.GetString("NA"));
            }
        }

        public string Name
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Name"));
            }
        }

        public string NameIsRequired
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("NameIsRequired"));
            }
        }

        public string New
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("New"));
            }
        }

        public string NewVersionIsAvailable
        {
            get
            {
                // The wording announces a version, but no update check is made. The getter only
                // reads the stored string.
                return Convert.ToString(UITexts.ResourceManager.GetString("NewVersionIsAvailable"));
            }
        }

        public string NewWithHotkey
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("NewWithHotkey"));
            }
        }

        public string No
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("No"));
            }
        }

        public string NotAuthorized
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("NotAuthorized"));
            }
        }

        public string Note
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Note"));
            }
        }

        public string NotLogined
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("NotLogined"));
            }
        }

        public string NotSpecified
        {
            get
            {
                // NotSpecified is distinct from DatesNotSpecified above and from
                // AgeCatNotSelected, so each context keeps its own wording.
                return Convert.ToString(UITexts.ResourceManager.GetString("NotSpecified"));
            }
        }

        public string Num
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Num"));
            }
        }

        public string Number
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Number"));
            }
        }

        public string NumberingType
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("NumberingType"));
            }
        }

        public string NumberingType_CourtNumber
        {
            get
            {
                // The three NumberingType_ entries are separate lookups, like the CompetitionType_
                // group. Picking one for a given setting is not done here.
                return Convert.ToString(UITexts.ResourceManager.GetString("NumberingType_CourtNumber"));
            }
        }

        public string NumberingType_Manual
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("NumberingType_Manual"));
            }
        }

        public string NumberingType_Sequential
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("NumberingType_Sequential"));
            }
        }

        public string NumPP
        {
            get
            {
                // NumPP, Num, Number and NumRound are four keys with no shared stored text.
                return Convert.ToString(UITexts.ResourceManager.GetString("NumPP"));
            }
        }

        public string NumRound
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("NumRound"));
            }
        }

        public string OK
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("OK"));
            }
        }

        public string Open
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Open"));
            }
        }

        public string OpenWithHotkey
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("OpenWithHotkey"));
            }
        }

        public string Options
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Options"));
            }
        }

        public string Order
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Order"));
            }
        }

        public string Password
        {
            get
            {
                // Returns a field label. No password or credential passes through this class.
                return Convert.ToString(UITexts.ResourceManager.GetString("Password"));
            }
        }

        public string Place
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Place"));
            }
        }

        public string Playground
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Playground"));
            }
        }

        public string Please_Wait
        {
            get
            {
                // The underscore belongs to both the property name and the key, as in Document_New
                // and Select_Activity_Type.
                return Convert.ToString(UITexts.ResourceManager.GetString("Please_Wait"));
            }
        }

        public string PleaseRestartTheApplication
        {
            get
            {
                // Text only. Nothing restarts and no restart is scheduled.
                return Convert.ToString(UITexts.ResourceManager.GetString("PleaseRestartTheApplication"));
            }
        }

        public string PngFileFilter
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("PngFileFilter"));
            }
        }

        public string Points
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Points"));
            }
        }

        public string PointsAll
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("PointsAll"));
            }
        }

        public string PointsF
        {
            get
            {
                // PointsF and PointsM are separate suffixed keys, alongside Points and PointsAll.
                // The suffix is part of the key, not something appended to Points here.
                return Convert.ToString(UITexts.ResourceManager.GetString("PointsF"));
            }
        }

        public string PointsM
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("PointsM"));
            }
        }

        public string Prepare
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Prepare"));
            }
        }

        public string Presentations
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Presentations"));
            }
        }

        public string PrizePlaces
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("PrizePlaces"));
            }
        }

        public string ProcessAllFights
        {
            get
            {
                // ProcessAllFights is a label. No fights are processed by reading it.
                return Convert.ToString(UITexts.ResourceManager.GetString("ProcessAllFights"));
            }
        }

        public string Program
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Program"));
            }
        }

        public string Promo
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Promo"));
            }
        }

        public string PublishingReports
        {
            get
            {
                // PublishingReports and PublishReports are separate keys, and the publish question
                // near the top is a third.
                return Convert.ToString(UITexts.ResourceManager.GetString("PublishingReports"));
            }
        }

        public string PublishReports
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("PublishReports"));
            }
        }

        public string QSaveChanges
        {
            get
            {
                // QSaveChanges and FormatSaveDocumentChanges are distinct entries. The Q-prefixed
                // one is not formatted either.
                return Convert.ToString(UITexts.ResourceManager.GetString("QSaveChanges"));
            }
        }

        public string Refresh
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Refresh"));
            }
        }

        public string Refreshing
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Refreshing"));
            }
        }

        public string RefreshWithHotkey
        {
            get
            {
                // RefreshWithHotkey, Refresh and Refreshing are three lookups. The hotkey text, if
                // any, sits in the stored string.
                return Convert.ToString(UITexts.ResourceManager.GetString("RefreshWithHotkey"));
            }
        }

        public string Region
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Region"));
            }
        }

        public string Remove
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Remove"));
            }
        }

        public string RemoveAllFights
        {
            get
            {
                // RemoveAllFights and RemoveFights are labels whose confirmation texts use
                // different Format keys above. The label and its question are never tied together
                // here.
                return Convert.ToString(UITexts.ResourceManager.GetString("RemoveAllFights"));
            }
        }

        public string RemoveFights
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("RemoveFights"));
            }
        }

        public string ReportDesigner
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("ReportDesigner"));
            }
        }

        public string Reports
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Reports"));
            }
        }

        public string ReportsMenuReload
        {
            get
            {
                // Text only. No reports menu is reloaded by reading this.
                return Convert.ToString(UITexts.ResourceManager.GetString("ReportsMenuReload"));
            }
        }

        public string ReportsPath
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("ReportsPath"));
            }
        }

        public string ReportsPathNoExists
        {
            get
            {
                // ReportsPath and ReportsPathNoExists are labels. No folder is checked for
                // existence here.
                return Convert.ToString(UITexts.ResourceManager.GetString("ReportsPathNoExists"));
            }
        }

        public string ReportsVersionSuffix
        {
            get
            {
                // Returns a fixed stored string. The getter reads no version, so any version
                // number shown next to it comes from the caller.
                return Convert.ToString(UITexts.ResourceManager.GetString("ReportsVersionSuffix"));
            }
        }

        public string RequestCount
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("RequestCount"));
            }
        }

        public string RequestDownload
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("RequestDownload"));
            }
        }

        public string Result
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Result"));
            }
        }

        public string Results
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Results"));
            }
        }

        public string Round
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Round"));
            }
        }

        public string RoundBreak
        {
            get
            {
                // RoundBreak, RoundCount, RoundDuration and TotalRounds are independent keys. No
                // round data is held here.
                return Convert.ToString(UITexts.ResourceManager.GetString("RoundBreak"));
            }
        }

        public string RoundCount
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("RoundCount"));
            }
        }

        public string RoundDuration
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("RoundDuration"));
            }
        }

        public string Russian
        {
            get
            {
                // Like English, a language name used as a label. Reading it does not switch the
                // lookup to that language.
                return Convert.ToString(UITexts.ResourceManager.GetString("Russian"));
            }
        }

        public string Save
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Save"));
            }
        }

        public string SaveAllGrids
        {
            get
            {
                // SaveAllGrids, SaveGrid, SaveAs and Save are four separate entries. No grid or
                // document is saved.
                return Convert.ToString(UITexts.ResourceManager.GetString("SaveAllGrids"));
            }
        }

        public string SaveAs
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("SaveAs"));
            }
        }

        public string SaveGrid
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("SaveGrid"));
            }
        }

        public string SaveWithHotkey
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("SaveWithHotkey"));
            }
        }

        public string Saving
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Saving"));
            }
        }

        public string Score
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Score"));
            }
        }

        public string Search
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Search"));
            }
        }

        public string SearchSurname
        {
            get
            {
                // SearchSurname, Search and InputSearch differ in wording only through their own
                // stored entries.
                return Convert.ToString(UITexts.ResourceManager.GetString("SearchSurname"));
            }
        }

        public string SearchWithHotkey
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("SearchWithHotkey"));
            }
        }

        public string SecretariatFileFilter
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("SecretariatFileFilter"));
            }
        }

        public string Select
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Select"));
            }
        }

        public string Select_Activity_Type
        {
            get
            {
                // Key and property both keep the underscores exactly, so a binding path and a
                // store entry match only when spelled this way.
                return Convert.ToString(UITexts.ResourceManager.GetString("Select_Activity_Type"));
            }
        }

        public string SelectAction
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("SelectAction"));
            }
        }

        public string SelectActivities
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("SelectActivities"));
            }
        }

        public string SelectAgeCat
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("SelectAgeCat"));
            }
        }

        public string SelectTeam
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("SelectTeam"));
            }
        }

        public string Send
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Send"));
            }
        }

        public string SequentiallyNumbered
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("SequentiallyNumbered"));
            }
        }

        public string SessionExpired
        {
            get
            {
                // SessionExpired and SessionExpires are separate texts. The class holds no
                // session, so it cannot choose between them.
                return Convert.ToString(UITexts.ResourceManager.GetString("SessionExpired"));
            }
        }

        public string SessionExpires
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("SessionExpires"));
            }
        }

        public string Set
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Set"));
            }
        }

        public string SetFightOrder
        {
            get
            {
                // SetFightOrder and SetWinner are action labels. Nothing is ordered or decided
                // here.
                return Convert.ToString(UITexts.ResourceManager.GetString("SetFightOrder"));
            }
        }

        public string SetWinner
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("SetWinner"));
            }
        }

        public string Sex
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Sex"));
            }
        }

        public string ShortName
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("ShortName"));
            }
        }

        public string ShowInactive
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("ShowInactive"));
            }
        }

        public string ShowInactiveFights
        {
            get
            {
                // ShowInactiveFights, ShowInactive and ShowNumRounds return labels only. No
                // visibility state is kept.
                return Convert.ToString(UITexts.ResourceManager.GetString("ShowInactiveFights"));
            }
        }

        public string ShowNumRounds
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("ShowNumRounds"));
            }
        }

        public string ShowTechQualifDesc
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("ShowTechQualifDesc"));
            }
        }

        public string SignIn
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("SignIn"));
            }
        }

        public string Sortition
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Sortition"));
            }
        }

        public string SortitionAll
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("SortitionAll"));
            }
        }

        public string SortitionCheck
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("SortitionCheck"));
            }
        }

        public string SortitionErrors
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("SortitionErrors"));
            }
        }

        public string SortitionHasErrors
        {
            get
            {
                // SortitionHasErrors and SortitionHasNoErrors are both fixed texts. Which one fits
                // a given result is up to the caller.
                return Convert.ToString(UITexts.ResourceManager.GetString("SortitionHasErrors"));
            }
        }

        public string SortitionHasNoErrors
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("SortitionHasNoErrors"));
            }
        }

        public string SpecifyDatesForImport
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("SpecifyDatesForImport"));
            }
        }

        public string SportClub
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("SportClub"));
            }
        }

        public string SportDiscipline
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("SportDiscipline"));
            }
        }

        public string SportDisciplines
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("SportDisciplines"));
            }
        }

        public string SportQualif
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("SportQualif"));
            }
        }

        public string SportQualif_s
        {
            get
            {
                // SportQualif_s and SportQualif are separate keys, like TechQualif_s and
                // TechQualif. The _s suffix is part of the key string.
                return Convert.ToString(UITexts.ResourceManager.GetString("SportQualif_s"));
            }
        }

        public string SportsmanCount
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("SportsmanCount"));
            }
        }

        public string Sportsmans
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Sportsmans"));
            }
        }

        public string StartPage_Text
        {
            get
            {
                // The underscore is part of both names, and the text comes back unchanged however
                // long the stored entry is.
                return Convert.ToString(UITexts.ResourceManager.GetString("StartPage_Text"));
            }
        }

        public string Status
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Status"));
            }
        }

        public string Surname
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Surname"));
            }
        }

        public string System
        {
            get
            {
                // A member named System lives in this class, so inside its body an unqualified
                // System.Something resolves to this string property, not to the namespace. The
                // file's own code avoids that by relying on using directives, and new code here
                // would need global:: in front to reach the namespace.
                return Convert.ToString(UITexts.ResourceManager.GetString("System"));
            }
        }

        public string Table
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Table"));
            }
        }

        public string Team
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Team"));
            }
        }

        public string Teams
        {
            get
            {
                // Team, Teams and SelectTeam are three independent lookups with no shared stored
                // text.
                return Convert.ToString(UITexts.ResourceManager.GetString("Teams"));
            }
        }

        public string TechQualif
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("TechQualif"));
            }
        }

        public string TechQualif_s
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("TechQualif_s"));
            }
        }

        public string ThirdPlace
        {
            get
            {
                // ThirdPlace and ThirdPlaceDesc are fetched separately. Neither depends on any
                // standings.
                return Convert.ToString(UITexts.ResourceManager.GetString("ThirdPlace"));
            }
        }

        public string ThirdPlaceDesc
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("ThirdPlaceDesc"));
            }
        }

        public string Tools
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Tools"));
            }
        }

        public string Total
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Total"));
            }
        }

        public string TotalRounds
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("TotalRounds"));
            }
        }

        public string Trainer1
        {
            get
            {
                // Trainer1, Trainer2 and Trainer3 put the digit inside the key string. No loop or
                // index builds these keys, so each needs its own entry, and Trainers is a fourth.
                return Convert.ToString(UITexts.ResourceManager.GetString("Trainer1"));
            }
        }

        public string Trainer2
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Trainer2"));
            }
        }

        public string Trainer3
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Trainer3"));
            }
        }

        public string Trainers
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Trainers"));
            }
        }

        public string UnhandledException
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("UnhandledException"));
            }
        }

        public string UpdateReports
        {
            get
            {
                // UpdateReports, like UpdatingDbToLastVersion below, only supplies wording. No
                // report or database is touched.
                return Convert.ToString(UITexts.ResourceManager.GetString("UpdateReports"));
            }
        }

        public string UpdatingDbToLastVersion
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("UpdatingDbToLastVersion"));
            }
        }

        public string User
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("User"));
            }
        }

        public string UseVerticalGrid
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("UseVerticalGrid"));
            }
        }

        public string ValueFrom
        {
            get
            {
                // ValueFrom and ValueTo are another From and To pair, looked up independently with
                // no range check.
                return Convert.ToString(UITexts.ResourceManager.GetString("ValueFrom"));
            }
        }

        public string ValueTo
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("ValueTo"));
            }
        }

        public string View
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("View"));
            }
        }

        public string WeightCat
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("WeightCat"));
            }
        }

        public string Win
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Win"));
            }
        }

        public string WinCount
        {
            get
            {
                // Win, WinCount, Winner, WinReason and WinReasons are five separate keys sharing
                // only a prefix.
                return Convert.ToString(UITexts.ResourceManager.GetString("WinCount"));
            }
        }

        public string Winner
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Winner"));
            }
        }

        public string WinReason
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("WinReason"));
            }
        }

        public string WinReasons
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("WinReasons"));
            }
        }

        public string WithoutDiscipline
        {
            get
            {
                // WithoutDiscipline is its own entry, not built from SportDiscipline with a
                // negation.
                return Convert.ToString(UITexts.ResourceManager.GetString("WithoutDiscipline"));
            }
        }

        public string Women
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("Women"));
            }
        }

        public string YourEmail
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("YourEmail"));
            }
        }

        public string YourMessage
        {
            get
            {
                return Convert.ToString(UITexts.ResourceManager.GetString("YourMessage"));
            }
        }

        public string YourMessageHasBeenSent
        {
            get
            {
                // The message-sent text is fixed. No message is sent or confirmed by reading it.
                return Convert.ToString(UITexts.ResourceManager.GetString("YourMessageHasBeenSent"));
            }
        }

        public string YourName
        {
            get
            {
                // Last text property. It follows the same uncached lookup as the rest and is
                // refreshed only by a notification that names it or names no property.
                return Convert.ToString(UITexts.ResourceManager.GetString("YourName"));
            }
        }

        /// <summary>
        /// Raises PropertiesChanged with no property name and does not call OnPropertyChanged, so
        /// bindings that listen only through INotifyPropertyChanged stay unchanged. A subscriber
        /// must re-read whatever properties it needs, which returns fresh text because nothing is
        /// cached.
        /// </summary>
        public void RaisePropertiesChanged()
        {
            // Copied to a local for the same reason as in OnPropertyChanged: a handler removed
            // between the test and the call must not leave a null delegate to invoke.
            var temp = PropertiesChanged;
            // With no subscribers the method returns silently, so calling it before anything has
            // subscribed is harmless and is not queued for later.
            if (temp != null)
                temp(this, EventArgs.Empty);
        }
    }
}
