/*
 * Tests of the exchange objects used with the web service: Put objects filled from in-memory
 * models are written by Json.NET, and Get objects are read from service JSON. The first test
 * checks the serialised field names and values of a whole competition. The second checks how the
 * service's fields map onto properties, including the competition level and its description text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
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
        /// <summary>
        /// Each team gets one sportsman whose id is ten times the team's and whose surname is the
        /// team name plus 's'.
        /// </summary>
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
            // WinnerTeam 2 is the red team, Bears, which matches the 3 to 7 score.
            var fight = new FightModel { Id = 5, TeamBlue = 1, TeamRed = 2, WinnerTeam = 2, ScoreBlue = 3, ScoreRed = 7, Num = "12", WinReasonId = 9, IsDone = true };

            // Each part is assigned separately (the competition's own fields, its teams, the
            // activity with its fights, the dictionaries) and attached to comp before serialising.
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

            // Parsing the text back into a JObject lets the asserts read fields by the lower-case
            // JSON names the objects write.
            var json = JObject.Parse(JsonConvert.SerializeObject(comp));

            Assert.Equal("Cup", (string)json["name"]);
            Assert.Equal(3, (long)json["extid"]);
            Assert.Equal(new[] { "Tigers", "Bears" }, json["teams"].Select(t => (string)t["name"]));
            Assert.True((bool)json["teams"][0]["is_active"]);
            var f = json["activities"]["fights"].Single();
            Assert.Equal(2, (long)f["winnerteam"]);
            Assert.Equal(7, (int)f["scorered"]);
            Assert.Equal("12", (string)f["num"]);
            // agecat_id carries the age category's ExtId, 7, not the discipline's own ExtId, 8.
            Assert.Equal(7, (long)json["dictionaries"]["disciplines"].Single()["agecat_id"]);
            Assert.Equal("Juniors", (string)json["dictionaries"]["ages"].Single()["name"]);
            Assert.Equal("PTS", (string)json["dictionaries"]["win_reasons"].Single()["shortname"]);
        }

        [Fact]
        public void CompetitionListFromTheWebServiceDeserialisesWithItsLevel()
        {
            // The second item has only id, name and competitiontype, so the list must deserialise
            // even when fields are missing.
            var json = @"[{""id"":1,""name"":""Cup"",""place"":""Riga"",""datefrom"":""2024-05-01"",""dateto"":""2024-05-02"",""competitiontype"":2,""athletes_count"":40,""request_count"":6},
                          {""id"":2,""name"":""Open"",""competitiontype"":0}]";

            var list = JsonConvert.DeserializeObject<List<Get.CompetitionObject>>(json);

            Assert.Equal(new long?[] { 1, 2 }, list.Select(c => c.Id));
            Assert.Equal("Riga", list[0].Location);
            Assert.Equal(new DateTime(2024, 5, 2), list[0].DateTo);
            Assert.Equal(40, list[0].SportsmanCount);
            // competitiontype 2 maps to CompetitionType.Regional, and Desc is the text shown for
            // that level.
            Assert.Equal(CompetitionType.Regional, list[0].Level);
            Assert.Equal("Региональные: Город - Клуб", list[0].Desc);
        }
    }
}
