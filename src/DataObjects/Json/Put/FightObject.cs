/*
 * Builds the JSON body for sending a fight. Opt-in serialization writes only the attributed
 * properties, under the keys given, plus id and extid from PutObject. AssignValues fills every
 * such property from an IFightModel, so a payload is built by creating an empty object and then
 * calling it.
 */
using Newtonsoft.Json;
using GaldeDex.DataObjects.Model;

namespace GaldeDex.DataObjects.Json.Put {
	[JsonObject(MemberSerialization.OptIn)]
	public class FightObject : PutObject {
		[JsonProperty("discipline_id")]
		public long? DisciplineId { get; set; }

		[JsonProperty("teamblue")]
		public long? TeamBlue { get; set; }
		[JsonProperty("teamred")]
		public long? TeamRed { get; set; }

		[JsonProperty("fightblue")]
		public long? FightBlue { get; set; }
		[JsonProperty("fightred")]
		public long? FightRed { get; set; }

		[JsonProperty("winnerteam")]
		public long? WinnerTeam { get; set; }

		/// <summary>
		/// Nullable values are written as JSON null when unset, unless serializer settings drop
		/// nulls.
		/// </summary>
		[JsonProperty("scoreblue")]
		public int? ScoreBlue { get; set; }
		[JsonProperty("scorered")]
		public int? ScoreRed { get; set; }

		/// <summary>
		/// These booleans are not nullable, so false is written whenever they were never set.
		/// </summary>
		[JsonProperty("absenceblue")]
		public bool AbsenceBlue { get; set; }
		[JsonProperty("absencered")]
		public bool AbsenceRed { get; set; }

		[JsonProperty("winreason")]
		public string WinReason { get; set; }
		[JsonProperty("winreason_id")]
		public long? WinReasonId { get; set; }

		[JsonProperty("day")]
		public int Day { get; set; }
		[JsonProperty("court")]
		public int Court { get; set; }

		[JsonProperty("round")]
		public int Round { get; set; }
		/// <summary>
		/// TotalRounds is sent under the key rounds, right next to round, so the two are easy to
		/// confuse.
		/// </summary>
		[JsonProperty("rounds")]
		public int TotalRounds { get; set; }

		[JsonProperty("denominator")]
		public int Denominator { get; set; }
		[JsonProperty("numround")]
		public int NumRound { get; set; }

		[JsonProperty("num")]
		public string Num { get; set; }

		[JsonProperty("internalnum")]
		public string NumInternal { get; set; }
		
		[JsonProperty("thirdplace")]
		public bool ThirdPlace { get; set; }

		[JsonProperty("is_done")]
		public bool IsDone { get; set; }

		[JsonProperty("is_active")]
		public bool IsActive { get; set; }

		public FightObject() { }

		/// <summary>
		/// Copies every serialized field of the fight.
		/// </summary>
		internal void AssignValues(IFightModel model) {
			// Id and ExtId are declared in PutObject, so copying them here makes the payload carry
			// the model's identity along with the fight fields.
			Id = model.Id;
			ExtId = model.ExtId;
			DisciplineId = model.DisciplineId;
			TeamBlue = model.TeamBlue;
			TeamRed = model.TeamRed;
			FightBlue = model.FightBlue;
			FightRed = model.FightRed;
			WinnerTeam = model.WinnerTeam;
			ScoreBlue = model.ScoreBlue;
			ScoreRed = model.ScoreRed;
			AbsenceBlue = model.AbsenceBlue;
			AbsenceRed = model.AbsenceRed;
			WinReason = model.WinReason;
			WinReasonId = model.WinReasonId;
			Day = model.Day;
			Court = model.Court;
			Round = model.Round;
			TotalRounds = model.TotalRounds;
			Denominator = model.Denominator;
			NumRound = model.NumRound;
			Num = model.Num;
			NumInternal = model.NumInternal;
			ThirdPlace = model.ThirdPlace;
			IsDone = model.IsDone;
			IsActive = model.IsActive;
		}
	}
}
