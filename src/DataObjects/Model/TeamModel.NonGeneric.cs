/*
 * Holds one team record (ids, number, name, team and active flags) that is serialized as a data
 * contract and read or written by field name. The static constructor resolves the Id, Name and Num
 * property names once from expression trees and builds one field-access factory that every
 * instance shares. Both Clone methods create a fresh instance and fill it through Assign.
 */
using System;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Reflection;
using System.Text;
using GaldeDex.Data;
using GaldeDex.Model;

namespace GaldeDex.DataObjects.Model {
	[DebuggerDisplay("Id={Id}, Num={Num}, Name={Name}")]
	[DataContract]
	internal class TeamModel : NotifyModifiedModel, ITeamModel {

		/// <summary>
		/// Filled once in the static constructor and returned by the matching instance properties,
		/// so every instance reports the same names.
		/// </summary>
		private static readonly string IdPropertyNameInternal;
		private static readonly string NamePropertyNameInternal;
		private static readonly string NumPropertyNameInternal;
		private static readonly IDataTransferObjectFactory _dtoFactory;

		private bool _initialized;

		static TeamModel() {
			{
				var param = Expression.Parameter(typeof(TeamModel), "p");
				// Id is a nullable Int64, a value type, so the body must be converted to object or
				// Lambda would reject it for a Func returning object; the string getters below
				// need no conversion.
				Expression<Func<TeamModel, object>> lambda = Expression.Lambda<Func<TeamModel, object>>(Expression.Convert(Expression.Property(param, typeof(TeamModel).GetMethod("get_Id", new Type[] { })), typeof(object)), param);
				IdPropertyNameInternal = ExpressionUtils.GetPropertyName<TeamModel>(lambda);
			}
			{
				var param = Expression.Parameter(typeof(TeamModel), "p");
				Expression<Func<TeamModel, object>> lambda = Expression.Lambda<Func<TeamModel, object>>(Expression.Property(param, typeof(TeamModel).GetMethod("get_Name", new Type[] { })), param);
				NamePropertyNameInternal = ExpressionUtils.GetPropertyName<TeamModel>(lambda);
			}
			{
				var param = Expression.Parameter(typeof(TeamModel), "p");
				Expression<Func<TeamModel, object>> lambda = Expression.Lambda<Func<TeamModel, object>>(Expression.Property(param, typeof(TeamModel).GetMethod("get_Num", new Type[] { })), param);
				NumPropertyNameInternal = ExpressionUtils.GetPropertyName<TeamModel>(lambda);
			}		
			// Built from the concrete type and used by both IDataTransferObject methods for every
			// instance.
			_dtoFactory = new DataTransferObjectFactory(typeof(TeamModel));
		}

        public TeamModel() {
			Init();
        }

		private void Init() {
		}

		~TeamModel() {
		}

		[DataMember]
		[DataField("id")]
		public Int64? Id {
			get; 
			set;
		}

		[DataMember]
		[DataField("extid")]
		public Int64? ExtId
		{
			get;
			set;
		}

		[DataMember]
		[DataField("num")]
		public string Num {
			get; 
			set;
		}

		[DataMember]
		[DataField("name")]
		public string Name {
			get; 
			set;
		}

		[DataMember]
		[DataField("is_team")]
		public bool IsTeam {
			get; 
			set;
		}

		[DataMember]
		[DataField("is_active")]
		public bool IsActive {
			get; 
			set;
		}

		/// <summary>
		/// Region shown after the team name in fight captions; not stored.
		/// </summary>
		public string Region {
			get;
			set;
		}

		public bool IsDetached {
			get; 
			private set;
		}

		[DataMember]
		public Guid UID {
			get; 
			set;
		}

		public string IdPropertyName {
			get { return IdPropertyNameInternal; }
		}

		public string NamePropertyName {
			get { return NamePropertyNameInternal; }
		}

		public string NumPropertyName
		{
			get { return NumPropertyNameInternal; }
		}

		private void TeamModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
		}

		public virtual void Detach() {

		}

		protected override void InternalInitialize() {
		}

		/// <summary>
		/// Detach is virtual and runs before any value is copied, so an override still sees this
		/// instance's old values.
		/// </summary>
		void IAssignable<ITeamModel>.Assign(ITeamModel model) {
			this.Detach();;

			this.Id			= model.Id;
			this.ExtId = model.ExtId;
			this.Num		= model.Num;
			this.Name		= model.Name;
			this.IsTeam		= model.IsTeam;
			this.IsActive	= model.IsActive;
			// IsDetached has a private setter, so copying it from another instance is possible
			// only here.
			this.IsDetached	= model.IsDetached;

			// The modified state is taken from the source after all values are set, so the target
			// ends up matching the source.
			this.SetModified(model.IsModified);
		}

		/// <summary>
		/// Region and UID are not copied by Assign, so the clone keeps its own defaults for them.
		/// </summary>
		object ICloneable.Clone() {
			TeamModel model = new TeamModel();
			(model as IAssignable<ITeamModel>).Assign(this);
			return model;
		}

		ITeamModel ICloneable<ITeamModel>.Clone() {
			TeamModel model = new TeamModel();
			(model as IAssignable<ITeamModel>).Assign(this);
			return model;
		}

		object IDataTransferObject.GetFieldValue(string fieldName) {
			// Reads and writes by field name go through the shared factory, passing this instance.
			return _dtoFactory.GetFieldValue(this, fieldName);
		}

		void IDataTransferObject.SetFieldValue(string fieldName, object value) {
			_dtoFactory.SetFieldValue(this, fieldName, value);
		}

	}
}
