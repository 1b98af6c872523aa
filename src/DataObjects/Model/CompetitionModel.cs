/*
 * Holds a competition record and its activities as a data-transfer object. Most scalar fields are
 * stored through the base class's GetProperty/SetProperty, keyed by the property named in each
 * lambda, while Id and Type are plain auto-properties. Column access by DataField name goes
 * through one factory shared by all instances, and Assign and Clone defer to the base class.
 */
namespace GaldeDex.DataObjects.Model
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.Data;
	using System.ComponentModel;
	using System.Linq.Expressions;
	using System.Runtime.Serialization;

	using GaldeDex.Data;
	using GaldeDex.Model;


	[DebuggerDisplay("Id={Id}, ExtId={ExtId}, Name={Name}, DateFrom={DateFrom}, DateTo={DateTo}")]
	class CompetitionModel:
		NotifyModifiedModel,
		ICompetitionModel
	{
		static readonly string NamePropertyNameInternal;
		static readonly IDataTransferObjectFactory _dtoFactory;

		static CompetitionModel()
		{
			// Builds x => x.Name by hand; no Convert is needed because String converts to object
			// by reference, unlike AttemptModel's nullable Id.
			var p = Expression.Parameter( typeof( CompetitionModel ) );
			NamePropertyNameInternal = ExpressionUtils.GetPropertyName<CompetitionModel>(
				( Expression.Lambda<Func<CompetitionModel, object>>
					(
						Expression.Property( p,
							typeof( CompetitionModel ).GetMethod( "get_Name", new Type[ ] { } ) ), p )
				) );

			// Created once per type and shared by every instance for GetFieldValue and
			// SetFieldValue.
			_dtoFactory = new DataTransferObjectFactory( typeof( CompetitionModel ) );
		}

		public CompetitionModel()
		{
		}

		~CompetitionModel()
		{
		}

		[DataField( "id" )]
		[DataMember]
		public Int64? Id
			{ get; set; }

		/// <summary>
		/// The lambda tells GetProperty and SetProperty which stored value to use, so a property's
		/// getter and setter must both name that same property.
		/// </summary>
		[DataMember]
		[DataField( "extid" )]
		public Int64? ExtId
			{ get { return GetProperty( ( ) => ExtId ); } set { SetProperty( ( ) => ExtId, value ); } }

		[DataField( "name" )]
		[DataMember]
		public String Name
			{ get { return GetProperty( ( ) => Name ); } set { SetProperty( ( ) => Name, value ); } }

		[DataField( "location" )]
		[DataMember]
		public String Location
			{ get { return GetProperty( ( ) => Location ); } set { SetProperty( ( ) => Location, value ); } }

		[DataMember]
		[DataField( "datefrom" )]
		public DateTime? DateFrom
			{ get { return GetProperty( ( ) => DateFrom ); } set { SetProperty( ( ) => DateFrom, value ); } }

		[DataMember]
		[DataField( "dateto" )]
		public DateTime? DateTo
			{ get { return GetProperty( ( ) => DateTo ); } set { SetProperty( ( ) => DateTo, value ); } }

		[DataMember]
		[DataField( "mainjudge" )]
		public String MainJudge
			{ get { return GetProperty( ( ) => MainJudge ); } set { SetProperty( ( ) => MainJudge, value ); } }

		[DataField( "mainsecretary" )]
		[DataMember]
		public String MainSecretary
			{ get { return GetProperty( ( ) => MainSecretary ); } set { SetProperty( ( ) => MainSecretary, value ); } }

		/// <summary>
		/// Type has a DataField but no DataMember, so it maps to the "type" column yet is left out
		/// of data-contract serialization.
		/// </summary>
		[DataField( "type" )]
		public UInt64 Type
			{ get; set; }

		/// <summary>
		/// Created once with the instance and get-only, so activities are added and removed in
		/// place; as an observable collection it raises collection-change events.
		/// </summary>
		public ICollection<IActivityModel> Activitys
			{ get; } = new ObservableCollection<IActivityModel>( );

		public String NamePropertyName
		{
			get
			{
				return NamePropertyNameInternal;
			}
		}

		void CompetitiontemModel_PropertyChanged( Object sender, PropertyChangedEventArgs e )
		{
			NotifyAssignedModelPropertyChanged( sender, e );
		}

		protected override void InternalInitialize()
		{
		}

		/// <summary>
		/// Assign and both Clone forms hand off to the base class's AssignInternal and
		/// CloneInternal.
		/// </summary>
		void IAssignable<ICompetitionModel>.Assign( ICompetitionModel model )
		{
			AssignInternal( model );
		}

		Object ICloneable.Clone()
		{
			return CloneInternal();
		}

		ICompetitionModel ICloneable<ICompetitionModel>.Clone()
		{
			return CloneInternal();
		}

		/// <summary>
		/// No names are handled specially here: every field name, "id" included, goes straight to
		/// the factory.
		/// </summary>
		Object IDataTransferObject.GetFieldValue( String fieldName )
		{
			return _dtoFactory.GetFieldValue( this, fieldName );
		}

		void IDataTransferObject.SetFieldValue( String fieldName, Object value )
		{
			_dtoFactory.SetFieldValue( this, fieldName, value );
		}
	}
}
