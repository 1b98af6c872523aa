using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using DevExpress.Mvvm;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Data;
using GaldeDex.Data.Model;
using GaldeDex.Model;
using GaldeDex.Services;
using GaldeDex.ViewModel;

// An opened competition file is read in the program's one shared temp folder, which the next
// opening empties: test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace GaldeDex.Tests
{
    /// <summary>
    /// A competition document for the activity tests, and the activities opened on it as the
    /// document opens them, with the program's services the start registers.
    /// </summary>
    static class Competitions
    {
        static Competitions()
        {
            ServiceContainer.Default.RegisterService(LogService.ServiceName, new LogService());
            ServiceContainer.Default.RegisterService(new ActivityService());
        }

        /// <summary>
        /// A new competition document whose main window runs what the document hands it. A new
        /// document takes the lock file of the shared temp folder, which another test's document
        /// holds until it takes its own.
        /// </summary>
        internal static DocumentViewModel NewDocument()
        {
            var document = new DocumentViewModel();
            for (var attempt = 0; document.DocumentFile == null; attempt++)
            {
                try
                {
                    document.DocumentFile = new DocumentFileModel();
                }
                catch (IOException) when (attempt < 50)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }
            document.InvokeWithAnimation += (sender, e) => e.Action();
            document.Initialize(new InvokeWithAnimationEventArgs());
            return document;
        }

        /// <summary>
        /// The activity as the document opens it: ActivityService makes it for its kind, the
        /// document is its parent, and its view's services are the test's.
        /// </summary>
        internal static T Open<T>(DocumentViewModel document, long activityId, IDictionary<string, Dialog> dialogs, params (string Name, object Service)[] services) where T : IActivityDocumentContent
        {
            var model = document.DB.GetActivityModels(document.Competition.Id).Single(a => a.Id == activityId);
            var activity = (T)ServiceContainer.Default.GetService<IActivityService>().CreateActivityViewModel(model);
            ((ISupportParentViewModel)activity).ParentViewModel = document;
            var container = ((ISupportServices)activity).ServiceContainer;
            foreach (var service in services.Concat(dialogs.Select(d => (d.Key, (object)d.Value))))
                container.RegisterService(service.Item1, service.Item2);
            activity.Initialize(new InvokeWithAnimationEventArgs());
            return activity;
        }

        /// <summary>
        /// A fight of the activity, fought on day 1 on court 0 over three rounds.
        /// </summary>
        internal static void InsertFight(SQLiteDB db, long activityId, long id, long discipline, long? blue, long? red, long? fightBlue, long? fightRed, int round, int denominator, string num, bool thirdPlace) =>
            db.Insert("INSERT INTO [Fight] ([id], [activity_id], [sport_discipline_id], [teamblue], [teamred], [fightblue], [fightred], [absenceblue], [absencered], [day], [court], [round], [rounds], [denominator], [numround], [num], [thirdplace], [is_done], [is_active]) " +
                "VALUES (?, ?, ?, ?, ?, ?, ?, 0, 0, 1, 0, ?, 3, ?, 1, ?, ?, 0, 1)", id, activityId, discipline, blue, red, fightBlue, fightRed, round, denominator, num, thirdPlace ? 1 : 0);
    }

    /// <summary>
    /// A window service of a view: it keeps the view model it shows and runs the test's answer.
    /// </summary>
    class Dialog : IWindowService
    {
        public object Shown;
        public Action<object> OnShow = viewModel => { };

        public void Show(object viewModel, object parameter, object parentViewModel)
        {
            Shown = viewModel;
            OnShow(viewModel);
        }
    }

    /// <summary>
    /// A file dialog of a view that answers with the test's file, or is cancelled without one.
    /// </summary>
    class FileDialog
    {
        public string Answer;
        public string Filter { get; set; }
        public string Title { get; set; }
        public string InitialDirectory { get; set; }
        public string FileName => Answer;
        public bool ShowDialog(Action<CancelEventArgs> fileOK) => Answer != null;
    }

    class OpenDialog : FileDialog, IOpenFileDialogService { }

    class SaveDialog : FileDialog, ISaveFileDialogService { }
}
