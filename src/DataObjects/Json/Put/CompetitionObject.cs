/*
 * Holds a competition as a JSON put payload: header fields, teams, activities, dictionaries and a
 * set of flat lists. Assign copies the header fields from an ICompetitionModel. AssignTeams
 * rebuilds Teams, turning each team model into a TeamObject through AddTeam. Nothing in this class
 * fills Activities, Dictionaries or the lists. They are plain settable properties that callers set
 * before serializing.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using GaldeDex.DataObjects.Model;

namespace GaldeDex.DataObjects.Json.Put
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    [System.Diagnostics.DebuggerDisplay("Competition Id={Id}, ExtId={ExtId}, Name={Name}, DateFrom={DateFrom}, DateTo={DateTo}, Location={Location}, Level={Level}")]
    public class CompetitionObject
        : PutObject
    {
        #region ctor / dtor
        public CompetitionObject()
        {
            Init();
        }
        #endregion

        #region Name
        [JsonProperty("name")]
        public string Name
        {
            get;
            set;
        }
        #endregion
        #region Location
        [JsonProperty("location")]
        public string Location
        {
            get;
            set;
        }
        #endregion
        #region DateFrom
        [JsonProperty("datefrom")]
        public DateTime? DateFrom
        {
            get;
            set;
        }
        #endregion
        #region DateTo
        [JsonProperty("dateto")]
        public DateTime? DateTo
        {
            get;
            set;
        }
        #endregion
        #region MainJudge
        [JsonProperty("mainjudge")]
        public string MainJudge
        {
            get;
            set;
        }
        #endregion
        #region MainSecretary
        [JsonProperty("mainsecretary")]
        public string MainSecretary
        {
            get;
            set;
        }
        #endregion

        #region Teams
        /// <summary>
        /// Teams stays null until AssignTeams or a caller creates it.
        /// </summary>
        [JsonProperty("teams")]
        public List<TeamObject> Teams
        {
            get;
            set;
        }
        #endregion
        #region Activities
        [JsonProperty("activities")]
        public ActivityObject Activities
        {
            get;
            set;
        }
        #endregion
        #region Dictionaries
        [JsonProperty("dictionaries")]
        public DictionaryObject Dictionaries
        {
            get;
            set;
        }
        #endregion

        #region Lists the activities fill (CollectData)
        /// <summary>
        /// JsonProperty without a name uses the C# property name as the key, so these go out as
        /// "sex", "ages", "sportDisciplines" and so on. Renaming one of these properties changes
        /// the wire format.
        /// </summary>
        [JsonProperty]
        public List<int?> sex { get; set; }
        [JsonProperty]
        public List<AgeObject> ages { get; set; }
        [JsonProperty]
        public List<SportDisciplineObject> sportDisciplines { get; set; }
        [JsonProperty]
        public List<int?> winReason { get; set; }
        [JsonProperty]
        public List<int?> sportQualifType { get; set; }
        [JsonProperty]
        public List<int?> techQualifType { get; set; }
        /// <summary>
        /// Unlike the nullable lists, this is a plain bool. It always holds a value and is false
        /// unless set.
        /// </summary>
        [JsonProperty]
        public bool teamCompetition { get; set; }
        #endregion

        #region private methods
        private void Init()
        {
        }
        #endregion

        #region internal methods
        /// <summary>
        /// A null model throws. ExtId is replaced only when the model's ExtId is not null. The
        /// other header fields are overwritten unconditionally. Teams, Activities, Dictionaries and
        /// the lists are left as they were.
        /// </summary>
        internal void Assign(ICompetitionModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            this.DateFrom = model.DateFrom;
            this.DateTo = model.DateTo;
            if (model.ExtId != null)
                this.ExtId = model.ExtId;
            this.Location = model.Location;
            this.MainJudge = model.MainJudge;
            this.MainSecretary = model.MainSecretary;
            this.Name = model.Name;
        }
        /// <summary>
        /// Each call replaces Teams with a fresh list, so calling it twice does not duplicate
        /// teams. An empty sequence gives an empty list, not null. The list must exist before
        /// AddTeam runs, because AddTeam appends to it.
        /// </summary>
        internal void AssignTeams(IEnumerable<ITeamModel> items)
        {
            if (items == null)
                throw new ArgumentNullException("items");

            this.Teams = new List<TeamObject>();
            foreach (var item in items)
            {
                AddTeam(item);
            }
        }
        #endregion
        #region private methods
        /// <summary>
        /// Each model gets its own new TeamObject, and the teams keep the order in which the source
        /// enumerates them.
        /// </summary>
        private void AddTeam(ITeamModel item)
        {
            var o = new TeamObject();
            o.Assign(item);

            this.Teams.Add(o);
        }
        #endregion
    }
}
