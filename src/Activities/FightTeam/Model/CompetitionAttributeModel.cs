/*
 * Holds a competition's settings (court and day counts, round and break values, numbering type,
 * colour inversion and third place) as a change-notifying model. Each property reads and writes
 * its value through the base GetProperty and SetProperty, and every setter passes OnModified
 * along. DataField attributes give each property a stored field name, and one DTO factory built
 * for the type reads and writes fields by those names. Assign copies all nine setting values from
 * another instance but does not copy IsDetached.
 */
namespace GaldeDex.Activities.FightTeam.Model
{
	public sealed partial class CompetitionAttributeModel : GaldeDex.Model.NotifyModifiedModel, GaldeDex.DataObjects.Model.IAttributeModel<CompetitionAttributeModel>, GaldeDex.Data.IDataTransferObject, System.ComponentModel.INotifyPropertyChanged, GaldeDex.Model.INotifyModified, GaldeDex.Model.IDetachable, GaldeDex.Model.IAssignable<CompetitionAttributeModel>, System.ComponentModel.IDataErrorInfo
	{
		/// <summary>
		/// Runs once per type, before any instance exists. It resolves the three property names
		/// from lambdas, so the Assign notifications and the name accessors follow the properties
		/// if they are renamed.
		/// </summary>
		static CompetitionAttributeModel()
		{
			CourtCountPropertyNameInternal = ExpressionUtils.GetPropertyName<CompetitionAttributeModel>(x => x.CourtCount);
			DayCountPropertyNameInternal = ExpressionUtils.GetPropertyName<CompetitionAttributeModel>(x => x.DayCount);
			InvertColorsPropertyNameInternal = ExpressionUtils.GetPropertyName<CompetitionAttributeModel>(x => x.InvertColors);
			// The factory is built once from this type and is shared by every instance.
			_dtoFactory = new GaldeDex.Data.DataTransferObjectFactory(typeof(CompetitionAttributeModel));
		}

		public CompetitionAttributeModel()
		{
			Init();
		}

		~CompetitionAttributeModel()
		{
		}

		private void Init()
		{
		}

		protected override void InternalInitialize()
		{
		}

		/// <summary>
		/// Detaching is one-way. Only this method sets IsDetached, and nothing in the class clears
		/// it.
		/// </summary>
		public void Detach()
		{
			IsDetached = true;
		}

		/// <summary>
		/// This is an explicit interface member, so it can be called only through an IAssignable
		/// reference. A null model throws on the first read.
		/// </summary>
		void GaldeDex.Model.IAssignable<CompetitionAttributeModel>.Assign(CompetitionAttributeModel model)
		{
			CourtCount = model.CourtCount;
			DayCount = model.DayCount;
			FightBreak = model.FightBreak;
			InvertColors = model.InvertColors;
			NumberingType = model.NumberingType;
			RoundBreak = model.RoundBreak;
			RoundCount = model.RoundCount;
			RoundDuration = model.RoundDuration;
			ThirdPlace = model.ThirdPlace;
			// The values go through the normal setters first. Only these three properties are then
			// also notified by their cached names.
			OnPropertyChanged(CourtCountPropertyNameInternal);
			OnPropertyChanged(DayCountPropertyNameInternal);
			OnPropertyChanged(InvertColorsPropertyNameInternal);
		}

		object GaldeDex.Data.IDataTransferObject.GetFieldValue(string fieldName)
		{
			// Lookup is delegated to the shared factory. Field names are those given in the
			// DataField attributes, such as "courts".
			return _dtoFactory.GetFieldValue(this, fieldName);
		}

		void GaldeDex.Data.IDataTransferObject.SetFieldValue(string fieldName, object value)
		{
			_dtoFactory.SetFieldValue(this, fieldName, value);
		}

		string System.ComponentModel.IDataErrorInfo.Error
		{
			// Returning null tells WPF binding validation that the object has no errors.
			get { return null; }
		}

		string System.ComponentModel.IDataErrorInfo.this[string columnName]
		{
			get { return null; }
		}

		[System.Runtime.Serialization.DataMember]
		[GaldeDex.Data.DataField("courts")]
		public int CourtCount
		{
			// The value is keyed by the property the lambda selects. The setter hands OnModified
			// to SetProperty along with the new value.
			get { return GetProperty(() => CourtCount); }
			set { SetProperty(() => CourtCount, value, OnModified); }
		}

		[System.Runtime.Serialization.DataMember]
		[GaldeDex.Data.DataField("days")]
		public int DayCount
		{
			get { return GetProperty(() => DayCount); }
			set { SetProperty(() => DayCount, value, OnModified); }
		}

		[GaldeDex.Data.DataField("fight_break")]
		[System.Runtime.Serialization.DataMember]
		public int? FightBreak
		{
			get { return GetProperty(() => FightBreak); }
			set { SetProperty(() => FightBreak, value, OnModified); }
		}

		[System.Runtime.Serialization.DataMember]
		[GaldeDex.Data.DataField("invert_colors")]
		public bool InvertColors
		{
			get { return GetProperty(() => InvertColors); }
			set { SetProperty(() => InvertColors, value, OnModified); }
		}

		[GaldeDex.Data.DataField("numbering_type")]
		[System.Runtime.Serialization.DataMember]
		public GaldeDex.DataObjects.NumberingType NumberingType
		{
			get { return GetProperty(() => NumberingType); }
			set { SetProperty(() => NumberingType, value, OnModified); }
		}

		[GaldeDex.Data.DataField("round_break")]
		[System.Runtime.Serialization.DataMember]
		public int? RoundBreak
		{
			get { return GetProperty(() => RoundBreak); }
			set { SetProperty(() => RoundBreak, value, OnModified); }
		}

		[System.Runtime.Serialization.DataMember]
		[GaldeDex.Data.DataField("rounds")]
		public int? RoundCount
		{
			get { return GetProperty(() => RoundCount); }
			set { SetProperty(() => RoundCount, value, OnModified); }
		}

		[GaldeDex.Data.DataField("round_duration")]
		[System.Runtime.Serialization.DataMember]
		public int? RoundDuration
		{
			get { return GetProperty(() => RoundDuration); }
			set { SetProperty(() => RoundDuration, value, OnModified); }
		}

		[System.Runtime.Serialization.DataMember]
		[GaldeDex.Data.DataField("thirdplace")]
		public bool ThirdPlace
		{
			get { return GetProperty(() => ThirdPlace); }
			set { SetProperty(() => ThirdPlace, value, OnModified); }
		}

		public bool IsDetached
		{
			get;
			// The private setter leaves Detach as the only way to change this flag.
			private set;
		}

		/// <summary>
		/// Returns the static name resolved in the static constructor, so every instance gives the
		/// same string.
		/// </summary>
		public string CourtCountPropertyName { get { return CourtCountPropertyNameInternal; } }
		private static readonly string CourtCountPropertyNameInternal;

		public string DayCountPropertyName { get { return DayCountPropertyNameInternal; } }
		private static readonly string DayCountPropertyNameInternal;

		public string InvertColorsPropertyName { get { return InvertColorsPropertyNameInternal; } }
		private static readonly string InvertColorsPropertyNameInternal;

		private bool det;

		static GaldeDex.Data.IDataTransferObjectFactory _dtoFactory;
	}
}
