/*
 * Holds one attempt record as a data-transfer object: scalar fields mapped to columns by DataField
 * names, plus three linked models, a preceding attempt, a discipline and a team. Setting a link
 * clears the event wiring of the old model, subscribes to the new one's PropertyChanged and tells
 * the base class the assignment changed, so property changes inside a linked model are forwarded
 * through NotifyAssignedModelPropertyChanged. Column reads and writes go through one factory
 * shared by every instance, except "uid" and, while an attempt is linked, "attempt_id", which are
 * answered here.
 */
namespace GaldeDex.DataObjects.Model
{
	using System;
	using System.Diagnostics;
	using System.Text;
	using System.Data;
	using System.ComponentModel;
	using System.Linq.Expressions;
	using System.Runtime.Serialization;

	using GaldeDex.Data;
	using GaldeDex.Model;


	[DebuggerDisplay("Id={Id}, Num={Num}, Discipline={Discipline}, Points={Points}, IsDone={IsDone}")]
	sealed class AttemptModel:
		NotifyModifiedModel,
		IAttemptModel
	{
		static readonly string IdPropertyNameInternal;
		static readonly IDataTransferObjectFactory _dtoFactory;

		bool _flag;

		IAttemptModel attempt;
		IDisciplineModel discipline;
		ITeamModel teamModel;

		static AttemptModel()
		{
			// Builds the lambda x => (object)x.Id by hand; the Convert is required because Id is a
			// nullable Int64, a value type that an object-returning expression tree cannot return
			// without boxing.
			var p = Expression.Parameter( typeof( AttemptModel ) );
			IdPropertyNameInternal = ExpressionUtils.GetPropertyName<AttemptModel>(
				( Expression.Lambda<Func<AttemptModel, object>>
					(
						Expression.Convert
						(
							Expression.Property( p,
								typeof( AttemptModel ).GetMethod( "get_Id", new Type[ ] { } ) ), typeof( object )
						), p )
				) );

			// One factory per type, created once and shared by every instance for the field
			// lookups in GetFieldValue and SetFieldValue.
			_dtoFactory = new DataTransferObjectFactory( typeof( AttemptModel ) );
		}

		public AttemptModel()
		{
		}

		~AttemptModel()
		{
		}

		/// <summary>
		/// Id through IsDone are plain auto-properties: unlike CompetitionModel's fields they
		/// bypass GetProperty/SetProperty, and setting them raises no change notification from this
		/// class.
		/// </summary>
		[DataField( "id" )]
		[DataMember]
		public Int64? Id
			{ get; set; }

		[DataField( "extid" )]
		[DataMember]
		public Int64? ExtId
			{ get; set; }

		[DataField( "activity_id" )]
		[DataMember]
		public Int64? ActivityId
			{ get; set; }

		[DataField( "sport_discipline_id" )]
		[DataMember]
		public Int64? DisciplineId
			{ get; set; }

		/// <summary>
		/// Stored id of the preceding attempt; while Attempt is set, GetFieldValue reports
		/// Attempt.Id for "attempt_id" instead of this value.
		/// </summary>
		[DataField( "attempt_id" )]
		[DataMember]
		public Int64? AttemptId
			{ get; set; }

		[DataField( "team_id" )]
		[DataMember]
		public Int64? TeamId
			{ get; set; }

		[DataField( "num" )]
		[DataMember]
		public Int32 Num
			{ get; set; }

		[DataField( "points" )]
		[DataMember]
		public Double Points
			{ get; set; }

		[DataField( "is_done" )]
		[DataMember]
		public Boolean IsDone
			{ get; set; }

		/// <summary>
		/// The highest score of the attempt: the top of its discipline's range, none without one
		/// (0, as an imported discipline holds it).
		/// </summary>
		public Double? CoeffComplexity
		{
			// With no discipline the lifted comparison is false and the result is null; a ValueTo
			// of 10 gives 10, and a ValueTo of 0 gives null.
			get { return discipline?.ValueTo > 0 ? discipline.ValueTo : null; }
		}

		public IAttemptModel Attempt
		{
			get
			{
				return attempt;
			}
			set
			{
				// Only a different reference triggers rewiring, so assigning the same model again
				// does not subscribe the handler a second time.
				if( value != attempt )
				{
					var oldAttempt = attempt;
					attempt = value;
					OnAttemptChanged( oldAttempt );
				}
			}
		}

		public IDisciplineModel Discipline
		{
			get
			{
				return discipline;
			}
			set
			{
				if( value != discipline )
				{
					var oldDiscipline = discipline;
					discipline = value;
					OnDisciplineChanged( oldDiscipline );
				}
			}
		}

		/// <summary>
		/// Set to true only by Detach and never reset in this class.
		/// </summary>
		public Boolean IsDetached
		{
			get;
			private set;
		}

		public ITeamModel TeamModel
		{
			get
			{
				return teamModel;
			}
			set
			{
				if( value != teamModel )
				{
					var oldTeamModel = teamModel;
					teamModel = value;
					OnTeamModelChanged( oldTeamModel );
				}
			}
		}

		[DataMember]
		public Guid UID
		{
			get;
			set;
		}

		public String IdPropertyName
		{
			get
			{
				return IdPropertyNameInternal;
			}
		}

		void Attempt_PropertyChanged( Object sender, PropertyChangedEventArgs e )
		{
			NotifyAssignedModelPropertyChanged( sender, e );
		}

		void AttemptModel_PropertyChanged( Object sender, PropertyChangedEventArgs e )
		{
		}

		void Discipline_PropertyChanged( Object sender, PropertyChangedEventArgs e )
		{
			NotifyAssignedModelPropertyChanged( sender, e );
		}

		/// <summary>
		/// The old model's wiring is cleared before the new one is subscribed, and only then is the
		/// base class told the assignment changed; assigning null just clears. The discipline and
		/// team handlers follow the same order.
		/// </summary>
		void OnAttemptChanged( IAttemptModel oldAttempt )
		{
			NotifyAssignedModelClearEvents<IAttemptModel>( oldAttempt );

			if( attempt != null )
			{
				attempt.PropertyChanged += Attempt_PropertyChanged;
				NotifyAssignedModelAddEvents( attempt );
			}

			NotifyAssignedModelModified();
		}

		void OnDisciplineChanged( IDisciplineModel oldDiscipline )
		{
			NotifyAssignedModelClearEvents<IDisciplineModel>( oldDiscipline );

			if( discipline != null )
			{
				discipline.PropertyChanged += Discipline_PropertyChanged;
				NotifyAssignedModelAddEvents( discipline );
			}

			NotifyAssignedModelModified();
		}

		void OnTeamModelChanged( ITeamModel oldTeamModel )
		{
			NotifyAssignedModelClearEvents<ITeamModel>( oldTeamModel );

			if( teamModel != null )
			{
				teamModel.PropertyChanged += TeamModel_PropertyChanged;
				NotifyAssignedModelAddEvents( teamModel );
			}

			NotifyAssignedModelModified();
		}

		void TeamModel_PropertyChanged( Object sender, PropertyChangedEventArgs e )
		{
			NotifyAssignedModelPropertyChanged( sender, e );
		}

		public void Detach()
		{
			IsDetached = true;
		}

		protected override void InternalInitialize()
		{
			this.PropertyChanged +=
				new PropertyChangedEventHandler( AttemptModel_PropertyChanged );
		}

		void IAttemptModel.Assign( IAttemptModel model )
		{
			AssignInternal( model );
		}

		Object ICloneable.Clone()
		{
			return CloneInternal();
		}

		IAttemptModel ICloneable<IAttemptModel>.Clone()
		{
			return CloneInternal();
		}

		Object IDataTransferObject.GetFieldValue( String fieldName )
		{
			// UID carries no DataField attribute, and the name "uid" is answered here before the
			// factory is consulted.
			if( fieldName == "uid" )
			{
				return UID;
			}

			// An attempt linked to the one before it writes that one's id, which the one before has
			// once written itself: the attempts are written in the order of their numbers.
			if( fieldName == "attempt_id" && attempt != null )
			{
				return attempt.Id;
			}

			// Every other name, including "attempt_id" when no attempt is linked, is resolved by
			// the shared factory against the DataField names.
			return _dtoFactory.GetFieldValue( this, fieldName );
		}

		void IDataTransferObject.SetFieldValue( String fieldName, Object value )
		{
			if( fieldName == "uid" )
			{
				// The value must be a boxed Guid; anything else, null included, makes the unboxing
				// throw.
				UID = ( Guid )value;
				return;
			}

			_dtoFactory.SetFieldValue( this, fieldName, value );
		}
	}
}
