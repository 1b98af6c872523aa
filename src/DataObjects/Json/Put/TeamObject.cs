/*
 * Builds the JSON put payload for a team from a team model, writing public members under the names
 * in their JsonProperty attributes. Assign copies the scalar fields and then rebuilds both lists.
 * Athletes and disciplines are filled only when the model also implements the matching collection
 * interface. Each item is converted by its own object's Assign, and each athlete entry is also
 * given a fixed type code.
 */
namespace GaldeDex.DataObjects.Json.Put
{
    using System.Collections.Generic;
    using System.Globalization;

    using Newtonsoft.Json;

    using GaldeDex.DataObjects.Model;

    [JsonObject(MemberSerialization.OptOut)]
    public class TeamObject : PutObject
    {
        public TeamObject()
        {
            this.Init();
        }

        private void Init()
        {
        }

        [JsonProperty("num")]
        public string Num { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Признак команды
        /// </summary>
        [JsonProperty("is_team")]
        public bool IsTeam { get; set; }

        [JsonProperty("is_active")]
        public bool IsActive { get; set; }

        [JsonProperty("athletes")]
        public List<SportsmanObject> Sportsmans { get; set; }

        /// <summary>
        /// Набор видов для конкретной команды
        /// </summary>
        [JsonProperty("disciplines")]
        public List<TeamDisciplineObject> TeamDisciplines { get; set; }
        
        /// <summary>
        /// Copies the scalar fields from the model, and the athletes and discipline entries of a
        /// model that holds them.
        /// </summary>
        internal void Assign(ITeamModel model)
        {
            // The text follows the running thread's current culture, so the same model can give a
            // different string under another culture.
            this.Num = model.Num.ToString(CultureInfo.CurrentCulture);
            this.Name = model.Name;
            this.IsTeam = model.IsTeam;
            this.IsActive = model.IsActive;

            // New lists are made on every call, so a model without collections still yields empty
            // arrays rather than null, and a repeated Assign replaces earlier entries instead of
            // appending.
            this.Sportsmans = new List<SportsmanObject>();
            this.TeamDisciplines = new List<TeamDisciplineObject>();
            if (model is ISportsmanCollection sportsmen)
                foreach (var item in sportsmen.Sportsmans)
                    AddSportsman(item);
            if (model is ITeamDisciplineCollection disciplines)
                foreach (var item in disciplines.TeamDisciplines)
                    AddTeamDiscipline(item);
        }

        private void AddSportsman(ISportsmanModel item)
        {
            const int SportsmanTypeData = 2;
            var sportsmanObject = new SportsmanObject();
            sportsmanObject.Assign(item);
            // Set after Assign, so this code replaces whatever TypeData Assign may have left.
            sportsmanObject.TypeData = SportsmanTypeData;
            this.Sportsmans.Add(sportsmanObject);
        }

        private void AddTeamDiscipline(ITeamDisciplineModel item)
        {
            var teamDisciplineObject = new TeamDisciplineObject();
            teamDisciplineObject.Assign(item);
            this.TeamDisciplines.Add(teamDisciplineObject);
        }
    }
}
