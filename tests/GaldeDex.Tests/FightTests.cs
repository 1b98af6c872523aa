using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using DevExpress.Mvvm;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Activities.Generic.ViewModel;
using GaldeDex.Activities.ViewModel;
using GaldeDex.Data;
using GaldeDex.Data.Model;
using GaldeDex.DataObjects.Model;
using GaldeDex.Model;
using GaldeDex.Services;
using GaldeDex.ViewModel;
using Xunit;

namespace GaldeDex.Tests
{
    /// <summary>
    /// The individual fight activity (kerugi) as ActivityService creates it for a competition
    /// document, on a database the test fills: four entrants in "до 30кг" with two semifinals, a
    /// bronze fight and a final, two entrants in "до 35кг" with one fight; the views' named
    /// services answered by the test.
    /// </summary>
    [Collection("Settings")]
    public class FightTests : IDisposable
    {
        class MessageBox : IMessageBoxService
        {
            public string Text;

            public MessageResult Show(string messageBoxText, string caption, MessageButton button, MessageIcon icon, MessageResult defaultResult)
            {
                Text = messageBoxText;
                return MessageResult.OK;
            }
        }

        class Dialog : IWindowService
        {
            public object Shown;

            public void Show(object viewModel, object parameter, object parentViewModel)
            {
                Shown = viewModel;
            }
        }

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

        const ulong Kerugi = 0x10001;

        static FightTests()
        {
            ServiceContainer.Default.RegisterService(LogService.ServiceName, new LogService());
            ServiceContainer.Default.RegisterService(new ActivityService());
        }

        readonly string _folder = Path.Combine(Path.GetTempPath(), "GaldeDexTests", Guid.NewGuid().ToString("N"));
        readonly DocumentViewModel _document = new DocumentViewModel { DocumentFile = new DocumentFileModel() };
        readonly MessageBox _messageBox = new MessageBox();
        readonly Dictionary<string, Dialog> _dialogs = new[] { "editFightDialog", "editFightsDialog", "editSportsmanDialog", "searchDialog" }.ToDictionary(n => n, n => new Dialog());
        readonly SaveDialog _saveDialog = new SaveDialog();
        readonly OpenDialog _openDialog = new OpenDialog();
        readonly SQLiteDB _db;
        readonly long _activityId;

        public FightTests()
        {
            Directory.CreateDirectory(_folder);
            _document.Initialize(new InvokeWithAnimationEventArgs());
            _db = _document.DB;
            _db.QuietOpen(out _);
            _activityId = _db.CreateActivity(_document.Competition.Id.Value, "Кёруги", Kerugi, 1);
            _db.Insert("INSERT INTO [Discipline] ([id], [activity_id], [name], [sex_id]) VALUES (1, ?, 'до 30кг', 'M'), (2, ?, 'до 35кг', 'F')", _activityId, _activityId);
            _db.Insert("INSERT INTO [WinReason] ([id], [activity_id], [name], [is_default]) VALUES (1, ?, 'по очкам', 1), (2, ?, 'нокаут', 0)", _activityId, _activityId);
            var names = new[] { "Иванов", "Петров", "Сидоров", "Козлов", "Смирнова", "Попова" };
            for (var team = 1; team <= 6; team++)
            {
                _db.Insert("INSERT INTO [Team] ([id], [num], [name], [is_active]) VALUES (?, ?, ?, 1)", team, team.ToString(), names[team - 1]);
                _db.Insert("INSERT INTO [team_activity] ([activity_id], [team_id]) VALUES (?, ?)", _activityId, team);
                _db.Insert("INSERT INTO [TeamDiscipline] ([team_id], [discipline_id], [lot]) VALUES (?, ?, ?)", team, team <= 4 ? 1 : 2, team);
            }
            // semifinals 1 and 2, the bronze fight 3 of their losers, the final 4 of their winners
            Fight(1, 1, 1, 2, null, null, 2, false, "1");
            Fight(2, 1, 3, 4, null, null, 2, false, "2");
            Fight(3, 1, null, null, 1, 2, 1, true, "3");
            Fight(4, 1, null, null, 1, 2, 1, false, "4");
            Fight(5, 2, 5, 6, null, null, 1, false, "5");
        }

        public void Dispose()
        {
            _db.Dispose();
            Directory.Delete(_folder, true);
        }

        void Fight(long id, long discipline, long? blue, long? red, long? fightBlue, long? fightRed, int denominator, bool thirdPlace, string num) =>
            _db.Insert("INSERT INTO [Fight] ([id], [activity_id], [sport_discipline_id], [teamblue], [teamred], [fightblue], [fightred], [absenceblue], [absencered], [day], [court], [round], [rounds], [denominator], [numround], [num], [thirdplace], [is_done], [is_active]) " +
                "VALUES (?, ?, ?, ?, ?, ?, ?, 0, 0, 1, 0, 1, 3, ?, 1, ?, ?, 0, 1)", id, _activityId, discipline, blue, red, fightBlue, fightRed, denominator, num, thirdPlace ? 1 : 0);

        /// <summary>
        /// The activity as the document opens it: ActivityService makes it for its kind, the
        /// document is its parent, and its view's services are the test's.
        /// </summary>
        FightActivityViewModel Open()
        {
            var model = _db.GetActivityModels(_document.Competition.Id).Single(a => a.Id == _activityId);
            var activity = (FightActivityViewModel)ServiceContainer.Default.GetService<IActivityService>().CreateActivityViewModel(model);
            ((ISupportParentViewModel)activity).ParentViewModel = _document;
            var services = ((ISupportServices)activity).ServiceContainer;
            services.RegisterService("MessageBoxService", _messageBox);
            services.RegisterService("ExportFileDialogService", _saveDialog);
            services.RegisterService("ImportFileDialogService", _openDialog);
            foreach (var dialog in _dialogs)
                services.RegisterService(dialog.Key, dialog.Value);
            activity.Initialize(new InvokeWithAnimationEventArgs());
            return activity;
        }

        static IFightModel Fight(FightActivityViewModel activity, long id) => activity.Fights.Single(f => f.Id == id);

        static ITeamDisciplineModel Entry(FightActivityViewModel activity, long team) => activity.Teams.Single(t => t.Id == team).TeamDisciplines.Single();

        [Fact]
        public void FightsAreLoadedWithTheirTeamsAndFeedingFightsAndSavedBack()
        {
            var activity = Open();

            Assert.Equal(5, activity.Fights.Count);
            var final = Fight(activity, 4);
            Assert.Same(Fight(activity, 1), final.FightModelBlue);
            Assert.Equal("Иванов", Fight(activity, 1).TeamModelBlue.Name);

            Fight(activity, 5).Court = 1;
            Fight(activity, 5).ScoreBlue = 7;
            activity.Save();

            var reopened = Open();
            Assert.Equal(1, Fight(reopened, 5).Court);
            Assert.Equal(7, Fight(reopened, 5).ScoreBlue);
            Assert.Equal(5, reopened.Fights.Count);
        }
    }
}
