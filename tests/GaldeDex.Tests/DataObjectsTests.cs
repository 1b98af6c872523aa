using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using GaldeDex.Data;
using GaldeDex.DataObjects;
using GaldeDex.DataObjects.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using Get = GaldeDex.DataObjects.Json.Get;
using Put = GaldeDex.DataObjects.Json.Put;

namespace GaldeDex.Tests
{
    public class DataObjectsTests
    {
        static TeamModel<TeamAttributeModel, SportsmanAttributeModel> Team(long id, string name)
        {
            var team = new TeamModel<TeamAttributeModel, SportsmanAttributeModel> { Id = id, Num = id.ToString(), Name = name, IsTeam = true, IsActive = true };
            team.Sportsmans.Add(new SportsmanModel<SportsmanAttributeModel> { Id = id * 10, Surname = name + "s", Firstname = "Min", Sex = "M" });
            return team;
        }

        [Fact]
        public void CompetitionBuiltFromModelsSerialisesToTheUploadJson()
        {
            var blue = Team(1, "Tigers");
            var red = Team(2, "Bears");
            var age = new AgeModel { ExtId = 7, Name = "Juniors", AgeFrom = 12, AgeTo = 14 };
            var discipline = new DisciplineModel { ExtId = 8, Name = "-54", AgeModel = age };
            var reason = new WinReasonModel { ExtId = 9, Name = "Points", ShortName = "PTS" };
            var fight = new FightModel { Id = 5, TeamBlue = 1, TeamRed = 2, WinnerTeam = 2, ScoreBlue = 3, ScoreRed = 7, Num = "12", WinReasonId = 9, IsDone = true };

            var comp = new Put.CompetitionObject();
            comp.Assign(new CompetitionModel { ExtId = 3, Name = "Cup", Location = "Riga", DateFrom = new DateTime(2024, 5, 1) });
            comp.AssignTeams(new ITeamModel[] { blue, red });
            var activity = new Put.FightActivityObject();
            activity.AssignFights(new ObservableCollection<IFightModel> { fight });
            comp.Activities = activity;
            var dictionaries = new Put.FightDictionaryObject();
            dictionaries.AssignAges(new ObservableCollection<IAgeModel> { age });
            dictionaries.AssignDisciplines(new ObservableCollection<IDisciplineModel> { discipline });
            dictionaries.AssignWinReasons(new ObservableCollection<IWinReasonModel> { reason });
            comp.Dictionaries = dictionaries;

            var json = JObject.Parse(JsonConvert.SerializeObject(comp));

            Assert.Equal("Cup", (string)json["name"]);
            Assert.Equal(3, (long)json["extid"]);
            Assert.Equal(new[] { "Tigers", "Bears" }, json["teams"].Select(t => (string)t["name"]));
            Assert.True((bool)json["teams"][0]["is_active"]);
            var f = json["activities"]["fights"].Single();
            Assert.Equal(2, (long)f["winnerteam"]);
            Assert.Equal(7, (int)f["scorered"]);
            Assert.Equal("12", (string)f["num"]);
            Assert.Equal(7, (long)json["dictionaries"]["disciplines"].Single()["agecat_id"]);
            Assert.Equal("Juniors", (string)json["dictionaries"]["ages"].Single()["name"]);
            Assert.Equal("PTS", (string)json["dictionaries"]["win_reasons"].Single()["shortname"]);
        }

        [Fact]
        public void CompetitionListFromTheWebServiceDeserialisesWithItsLevel()
        {
            var json = @"[{""id"":1,""name"":""Cup"",""place"":""Riga"",""datefrom"":""2024-05-01"",""dateto"":""2024-05-02"",""competitiontype"":2,""athletes_count"":40,""request_count"":6},
                          {""id"":2,""name"":""Open"",""competitiontype"":0}]";

            var list = JsonConvert.DeserializeObject<List<Get.CompetitionObject>>(json);

            Assert.Equal(new long?[] { 1, 2 }, list.Select(c => c.Id));
            Assert.Equal("Riga", list[0].Location);
            Assert.Equal(new DateTime(2024, 5, 2), list[0].DateTo);
            Assert.Equal(40, list[0].SportsmanCount);
            Assert.Equal(CompetitionType.Regional, list[0].Level);
            Assert.Equal("Региональные: Город - Клуб", list[0].Desc);
        }

        [Fact]
        public void FightLoserIsTheCornerThatDidNotWin()
        {
            var blue = Team(1, "Tigers");
            var red = Team(2, "Bears");
            var fight = new FightModel { TeamBlue = 1, TeamRed = 2, TeamModelBlue = blue, TeamModelRed = red };

            Assert.Null(fight.ResolveLoserTeam());
            fight.WinnerTeam = 1;
            Assert.Same(red, fight.ResolveLoserTeam());
            fight.WinnerTeam = 2;
            Assert.Same(blue, fight.ResolveLoserTeam());
            fight.WinnerTeam = 3;
            Assert.Null(fight.ResolveLoserTeam());
        }

        [Fact]
        public void FightChangesCountAsModifiedOnlyWhileInitializedAndAttached()
        {
            var fight = new FightModel();
            var raised = 0;
            fight.Modified += (s, e) => raised++;

            fight.ScoreBlue = 3;
            Assert.False(fight.IsModified);

            fight.Initialize();
            fight.ScoreBlue = 4;
            Assert.True(fight.IsModified);
            Assert.Equal(1, raised);

            fight.ResetModified();
            fight.Detach();
            fight.ScoreBlue = 5;
            Assert.False(fight.IsModified);
        }

        [Fact]
        public void TeamCloneCopiesItsSportsmenAndDetachStopsFollowingThem()
        {
            var team = Team(1, "Tigers");
            team.Initialize();

            var clone = ((ICloneable<ITeamModel<TeamAttributeModel, SportsmanAttributeModel>>)team).Clone();
            Assert.Equal("Tigers", clone.Name);
            Assert.Equal("Tigerss", clone.Sportsmans.Single().Surname);
            Assert.NotSame(team.Sportsmans.Single(), clone.Sportsmans.Single());

            team.ResetModified();
            team.Sportsmans.Add(new SportsmanModel<SportsmanAttributeModel>());
            Assert.True(team.IsModified);

            team.Detach();
            team.ResetModified();
            team.Sportsmans.Add(new SportsmanModel<SportsmanAttributeModel>());
            Assert.False(team.IsModified);
        }

        [Fact]
        public void AttemptFollowsOnlyItsCurrentTeamAndItsCloneKeepsTheValues()
        {
            var first = Team(1, "Tigers");
            var second = Team(2, "Bears");
            first.Initialize();
            second.Initialize();
            var attempt = new AttemptModel { Id = 3, Num = 2, Points = 8.5, TeamModel = first };
            attempt.Initialize();

            attempt.ResetModified();
            first.Sportsmans.Add(new SportsmanModel<SportsmanAttributeModel>());
            Assert.True(attempt.IsModified);

            attempt.TeamModel = second;
            attempt.ResetModified();
            first.Sportsmans.Add(new SportsmanModel<SportsmanAttributeModel>());
            Assert.False(attempt.IsModified);
            second.Sportsmans.Add(new SportsmanModel<SportsmanAttributeModel>());
            Assert.True(attempt.IsModified);

            var clone = (AttemptModel)((ICloneable<IAttemptModel>)attempt).Clone();
            Assert.NotSame(attempt, clone);
            Assert.Equal(new object[] { 3L, 2, 8.5 }, new object[] { clone.Id, clone.Num, clone.Points });
        }

        [Fact]
        public void ModelsReadBackWhatTheDataLayerWrote()
        {
            var file = Path.Combine(Path.GetTempPath(), "GaldeDexTests", Guid.NewGuid() + ".db");
            using (var db = new SQLiteDB(new SQLiteConnectionStringBuilder { DataSource = file, Pooling = false }.ConnectionString))
            {
                db.QuietOpen(out var state);
                var activity = db.CreateActivity(7, "Kerugi", 0x010005UL, 2);
                db.Insert("INSERT INTO [Team] ([id], [extid], [num], [name], [is_team], [is_active]) VALUES (?, ?, ?, ?, ?, ?)", 1, "77", "5", "Tigers", 1, 1);
                db.Insert("INSERT INTO [team_activity] ([activity_id], [team_id]) VALUES (?, ?)", activity, 1);
                db.Insert("INSERT INTO [Sportsman] ([activity_id], [surname], [firstname], [lastname], [birthdate], [sex_id], [is_active]) VALUES (?, ?, ?, ?, ?, ?, ?)", activity, "Kim", "Min", "Kim", new DateTime(2010, 3, 4), "M", 1);
                db.Insert("INSERT INTO [Fight] ([activity_id], [teamblue], [teamred], [winnerteam], [scoreblue], [num], [internalnum], [thirdplace]) VALUES (?, ?, ?, ?, ?, ?, ?, ?)", activity, 1, 2, 1, 6, "12", 3, 1);

                var a = db.GetActivityModels(7).Single();
                Assert.Equal(new object[] { activity, "Kerugi", 0x010005UL, 2 }, new object[] { a.Id, a.Name, a.Type, a.Order });
                var team = db.GetTeamModels(activity).Single();
                Assert.Equal(new object[] { 1L, 77L, "5", "Tigers", true }, new object[] { team.Id, team.ExtId, team.Num, team.Name, team.IsActive });
                var sportsman = db.GetSportsmanModels(activity).Single();
                Assert.Equal(new object[] { "Kim", "Min", new DateTime(2010, 3, 4), "M", "Kim Min" }, new object[] { sportsman.Surname, sportsman.Firstname, sportsman.Birthdate, sportsman.Sex, sportsman.FIO });
                var fight = db.GetFightModels(activity).Single();
                Assert.Equal(new object[] { 1L, 2L, 1L, 6, null, "12", "3", true }, new object[] { fight.TeamBlue, fight.TeamRed, fight.WinnerTeam, fight.ScoreBlue, fight.ScoreRed, fight.Num, fight.NumInternal, fight.ThirdPlace });
                Assert.False(fight.IsModified);
            }
            File.Delete(file);
        }
    }
}
