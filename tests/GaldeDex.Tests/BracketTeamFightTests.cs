using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using GaldeDex.Activities.FightTeam.ViewModel;
using GaldeDex.Activities.Generic.Model;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Activities.Generic.ViewModel;
using GaldeDex.Activities.ViewModel;
using GaldeDex.Data;
using GaldeDex.Data.Model;
using GaldeDex.DataObjects.Model;
using GaldeDex.Model;
using GaldeDex.ViewModel;
using Xunit;

namespace GaldeDex.Tests
{
    /// <summary>
    /// The team fight activity (team kerugi) as ActivityService creates it for a competition
    /// document, on a database the test fills: eight teams in "юноши" with a full bracket of four
    /// quarter-finals, two semi-finals and a final; two teams in "девушки" with one fight. The
    /// bracket drawn from a discipline's fights; the views' named services answered by the test.
    /// </summary>
    public class BracketTeamFightTests : IClassFixture<BracketTeamFightTests.Competition>
    {
        /// <summary>
        /// One competition document for the class: a new document takes the lock file of the
        /// shared temp folder, which another test's document holds until it takes its own.
        /// </summary>
        public class Competition : IDisposable
        {
            public readonly DocumentViewModel Document = Competitions.NewDocument();

            public void Dispose()
            {
                Document.DB.Dispose();
            }
        }

        const ulong TeamKerugi = 0x10006;

        readonly DocumentViewModel _document;
        readonly Dictionary<string, Dialog> _dialogs = new[] { "editTeamDialog", "editFightDialog", "editFightsDialog" }.ToDictionary(n => n, n => new Dialog());
        readonly SQLiteDB _db;
        readonly long _activityId;
        // every test has its own activity, and its rows take ids from _id + 1
        readonly long _id;

        public BracketTeamFightTests(Competition competition)
        {
            _document = competition.Document;
            _db = _document.DB;
            _db.QuietOpen(out _);
            _activityId = _db.CreateActivity(_document.Competition.Id.Value, "Командные кёруги", TeamKerugi, 1);
            _id = _activityId * 100;
            _db.Insert("INSERT INTO [Discipline] ([id], [activity_id], [name], [sex_id]) VALUES (?, ?, 'юноши', 'M'), (?, ?, 'девушки', 'F')", _id + 1, _activityId, _id + 2, _activityId);
            _db.Insert("INSERT INTO [WinReason] ([id], [activity_id], [name], [is_default]) VALUES (?, ?, 'по очкам', 1)", _id + 1, _activityId);
            for (var team = 1; team <= 10; team++)
            {
                _db.Insert("INSERT INTO [Team] ([id], [num], [name], [is_team], [is_active]) VALUES (?, ?, ?, 1, 1)", _id + team, team.ToString(), "Команда " + team);
                _db.Insert("INSERT INTO [team_activity] ([activity_id], [team_id]) VALUES (?, ?)", _activityId, _id + team);
                _db.Insert("INSERT INTO [TeamDiscipline] ([team_id], [discipline_id], [lot]) VALUES (?, ?, ?)", _id + team, _id + (team <= 8 ? 1 : 2), team);
            }
            // quarter-finals 1-4 of teams 1-8, semi-finals 5 and 6 of their winners (teams 1, 3, 5
            // and 7 as the fights sheet has them), final 7 of teams 3 and 5
            for (var fight = 1; fight <= 4; fight++)
                Fight(fight, 1, 2 * fight - 1, 2 * fight, null, null, 1, 4);
            Fight(5, 1, 1, 3, 1, 2, 2, 2);
            Fight(6, 1, 5, 7, 3, 4, 2, 2);
            Fight(7, 1, 3, 5, 5, 6, 3, 1);
            Fight(8, 2, 9, 10, null, null, 1, 1);
        }

        void Fight(long id, long discipline, long? blue, long? red, long? fightBlue, long? fightRed, int round, int denominator) =>
            Competitions.InsertFight(_db, _activityId, _id + id, _id + discipline, _id + blue, _id + red, _id + fightBlue, _id + fightRed, round, denominator, id.ToString(), false);

        /// <summary>
        /// The activity as the document opens it: ActivityService makes it for its kind, the
        /// document is its parent, and its view's services are the test's.
        /// </summary>
        FightTeamActivityViewModel Open() => Competitions.Open<FightTeamActivityViewModel>(_document, _activityId, _dialogs);

        IFightModel Fight(FightTeamActivityViewModel activity, long id) => activity.Fights.Single(f => f.Id == _id + id);

        ITeamDisciplineModel Entry(FightTeamActivityViewModel activity, long team) => activity.Teams.Single(t => t.Id == _id + team).TeamDisciplines.Single();

        /// <summary>
        /// The result of a fight entered in the fight dialog the activity opens: the scores, then
        /// the win reason.
        /// </summary>
        void Win(FightTeamActivityViewModel activity, long id, bool blue)
        {
            activity.EditFight(Fight(activity, id), Fight(activity, id));
            var dialog = (EditFightViewModel)_dialogs["editFightDialog"].Shown;
            dialog.ChangeBlueScoreCommand.Execute(blue ? "5" : "1");
            dialog.ChangeRedScoreCommand.Execute(blue ? "1" : "5");
            dialog.SetWinnerCommand.Execute(activity.WinReasonItems.Single());
        }

        [Fact]
        public void BracketOfADisciplineOfEightTeamsPlacesEachFightByItsRound()
        {
            var activity = Open();

            activity.GridDiscipline = Fight(activity, 7).Discipline;

            var final = activity.GridViewModel.FightViewModel;
            Assert.Same(Fight(activity, 7), ((FightGridNode)final).Fight);
            Assert.Equal(8, final.Count);
            Assert.Equal(new[] { 1, 2, 4 }, final.NodeArray.Select(l => l.Length));
            Assert.Equal(new[] { 1, 3, 5, 7 }, final.NodeArray[2].Select(n => n.YIndex));
            Assert.Equal(new[] { 2, 6 }, final.NodeArray[1].Select(n => n.YIndex));
            Assert.Equal(4, final.YIndex);
            Assert.Equal(new[] { 3, 2, 1 }, final.NodeArray.Select(l => l[0].Round));
            Assert.Equal(new[] { 3, 2, 1 }, final.NodeArray.Select(l => ((GridNode)l[0]).X));
            Assert.True(final.NodeArray[1][0].IsBlue && final.NodeArray[1][0].IsLeft && final.NodeArray[1][1].IsRed && final.NodeArray[1][1].IsRight);
            Assert.False(activity.GridViewModel.HasErrors);
        }

        [Fact]
        public void TeamFightResultsEnteredRankTheTeamsAndAreSavedWithTheirPlacesAndPoints()
        {
            var activity = Open();
            Assert.False(((string)activity.Title).EndsWith("*"));
            // the Competition tab's court count alone marks the activity
            activity.Attributes.CourtCount = 2;
            Assert.EndsWith("*", (string)activity.Title);
            var points = activity.Activity.ActivityString.ActivityItem.Points;
            points.Clear();
            points.Add(new ActivityPoint { Place = 1, Value = 10 });
            points.Add(new ActivityPoint { Place = 2, Value = 7 });
            points.WinPoints = 1;

            for (var fight = 1; fight <= 4; fight++)
                Win(activity, fight, true);
            Win(activity, 5, false);
            Win(activity, 6, true);
            Win(activity, 7, true);

            // team 3 won the final, team 5 lost it, the semi-final losers share third place
            Assert.Equal(new[] { 1, 13.0 }, new[] { Entry(activity, 3).PlaceFrom, Entry(activity, 3).Points });
            Assert.Equal(new[] { 2, 9.0 }, new[] { Entry(activity, 5).PlaceFrom, Entry(activity, 5).Points });
            Assert.Equal(new[] { 3, 3 }, new[] { Entry(activity, 1).PlaceFrom, Entry(activity, 7).PlaceFrom });
            Assert.Equal(0, Entry(activity, 9).PlaceFrom);

            activity.Save();
            var reopened = Open();
            Assert.Equal(1, Entry(reopened, 3).PlaceFrom);
            Assert.Equal(new[] { 3, 3 }, new[] { Entry(reopened, 7).PlaceFrom, Entry(reopened, 7).PlaceTo });
            Assert.Same(Fight(reopened, 2).TeamModelBlue, Fight(reopened, 7).WinnerTeamModel);
            Assert.Equal(2, reopened.Attributes.CourtCount);
        }

        [Fact]
        public void TeamResultsAreShownByDiscipline()
        {
            var activity = Open();
            Win(activity, 8, false);
            Win(activity, 1, true);
            // the results page as the activity makes it, short of its view's start (WPF)
            var results = new ResultsViewModel();
            ((ISupportParentViewModel)results).ParentViewModel = activity;
            results.Refresh();
            results.Refresh();
            Assert.Equal(3, results.SportDisciplineItems.Count);

            Assert.Equal(new long?[] { _id + 10, _id + 9 }, results.Results.Where(r => r.Discipline.Id == _id + 2).Select(r => r.TeamModel.Id));

            results.ClickSportDisciplineCommand.Execute(Fight(activity, 1).Discipline);
            Assert.Equal(new[] { "5-8" }, results.Results.Select(r => r.Place));
            Assert.Equal(_id + 2, results.Results.Single().TeamModel.Id);
        }

        [Fact]
        public void TeamOpenedFromTheTeamsPageIsEditedOnACopyWhichApplyAndSaveWrite()
        {
            var activity = Open();
            var team = activity.Teams.Single(t => t.Id == _id + 1);

            ((TeamsViewModel)activity.TeamsViewModel).EditTeamCommand.Execute(team);
            var dialog = (EditTeamViewModel)_dialogs["editTeamDialog"].Shown;
            dialog.Team.Name = "Тигры";
            Assert.Equal("Команда 1", team.Name);
            dialog.ApplyCommand.Execute(null);
            activity.Save();

            Assert.Equal("Тигры", team.Name);
            Assert.Equal("Тигры", _db.SelectScalar("SELECT [name] FROM [Team] WHERE [id] = ?", _id + 1));
        }

        [Fact]
        public void ByesLeaveTheirSlotsEmptyAndThirdPlaceSitsUnderTheFinal()
        {
            // Six teams: teams 1 and 2 enter the semi-finals directly, the others fight first.
            var first = new FightModel { Round = 1, Denominator = 4, IsActive = true, TeamModelBlue = new TeamModel { Id = 3 }, TeamModelRed = new TeamModel { Id = 4 } };
            var second = new FightModel { Round = 1, Denominator = 4, IsActive = true, TeamModelBlue = new TeamModel { Id = 5 }, TeamModelRed = new TeamModel { Id = 6 } };
            var semi1 = new FightModel { Round = 2, Denominator = 2, IsActive = true, TeamModelBlue = new TeamModel { Id = 1 }, FightModelRed = first };
            var semi2 = new FightModel { Round = 2, Denominator = 2, IsActive = true, TeamModelBlue = new TeamModel { Id = 2 }, FightModelRed = second };
            var final = new FightModel { Round = 3, Denominator = 1, IsActive = true, FightModelBlue = semi1, FightModelRed = semi2 };
            var third = new FightModel { Round = 3, Denominator = 1, IsActive = true, ThirdPlace = true };
            var grid = new FightTeamGridViewModel { Fights = new List<IFightModel> { third, first, semi1, second, final, semi2 } };

            // a red side that waits for a fight shows that fight's number
            Assert.Equal("#" + first.Num, semi1.NameRed);
            Assert.Same(final, ((FightGridNode)grid.FightViewModel).Fight);
            Assert.Equal(6, grid.FightViewModel.Count);
            Assert.Equal(new[] { 3, 7 }, grid.FightViewModel.NodeArray[2].Select(n => n.YIndex));
            Assert.Equal(new[] { 1, 1 }, grid.FightViewModel.NodeArray[2].Select(n => ((GridNode)n).X));
            Assert.True(grid.ShowThirdPlace);
            var thirdNode = (GridNode)grid.ThirdPlaceViewModel;
            Assert.Equal(3, thirdNode.X);
            Assert.Equal(6, thirdNode.Y);
        }
    }
}
