/*
 * Holds one competition's fight settings: courts, days, break and round timings, round count,
 * numbering and display flags. Each property reads and writes its value through the base class's
 * GetProperty/SetProperty, keyed by a property expression, and passes OnModified along on every
 * write. Field access by name goes through one static DataTransferObjectFactory that is built for
 * this type. Assign copies all ten settings from another instance and then raises change
 * notifications for three of them again. IDataErrorInfo reports no errors, and Detach only sets a
 * flag.
 */
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Linq;
using System.Windows;
using GaldeDex.Model;
using GaldeDex.Data;
using GaldeDex.DataObjects;
using GaldeDex.DataObjects.Model;

namespace GaldeDex.Activities.Fight.Model
{
   public sealed class CompetitionAttributeModel : NotifyModifiedModel, IAttributeModel<CompetitionAttributeModel>, IDataErrorInfo
   {
      private bool _initialized;

      #region Constructors

      /// <summary>
      /// Default Constructor
      /// </summary>
      public CompetitionAttributeModel()
      {
         Init();
      }

      /// <summary>
      /// Finalizer
      /// </summary>
      ~CompetitionAttributeModel()
      {
      }

      private void Init()
      {
      }
      #endregion

      #region Data Model Properties

      [DataMember]
      [DataField("courts")]
      public int CourtCount
      {
         get { return GetProperty(() => CourtCount); }
         // Writes go through SetProperty with OnModified as the callback, so any setting changed
         // directly or through Assign takes the same notification path.
         set { SetProperty(() => CourtCount, value, OnModified); }
      }

      [DataMember]
      [DataField("days")]
      public int DayCount
      {
         get { return GetProperty(() => DayCount); }
         set { SetProperty(() => DayCount, value, OnModified); }
      }

      /// <summary>
      /// This is nullable, so the break can hold no value at all, unlike the court and day counts.
      /// </summary>
      [DataField("fight_break")]
      [DataMember]
      public int? FightBreak
      {
         get { return GetProperty(() => FightBreak); }
         set { SetProperty(() => FightBreak, value, OnModified); }
      }

      [DataField("invert_colors")]
      [DataMember]
      public bool InvertColors
      {
         get { return GetProperty(() => InvertColors); }
         set { SetProperty(() => InvertColors, value, OnModified); }
      }

      [DataMember]
      [DataField("numbering_type")]
      public NumberingType NumberingType
      {
         // The value is an enum and is copied like the other settings in Assign.
         get { return GetProperty(() => NumberingType); }
         set { SetProperty(() => NumberingType, value, OnModified); }
      }

      [DataField("round_break")]
      [DataMember]
      public int? RoundBreak
      {
         get { return GetProperty(() => RoundBreak); }
         set { SetProperty(() => RoundBreak, value, OnModified); }
      }

      /// <summary>
      /// This is nullable like the round duration and break, so any of the three can be left empty
      /// on its own.
      /// </summary>
      [DataField("rounds")]
      [DataMember]
      public int? RoundCount
      {
         get { return GetProperty(() => RoundCount); }
         set { SetProperty(() => RoundCount, value, OnModified); }
      }

      [DataMember]
      [DataField("round_duration")]
      public int? RoundDuration
      {
         get { return GetProperty(() => RoundDuration); }
         set { SetProperty(() => RoundDuration, value, OnModified); }
      }

      [DataMember]
      [DataField("show_tech_qualif")]
      public bool ShowTechQualif
      {
         get { return GetProperty(() => ShowTechQualif); }
         set { SetProperty(() => ShowTechQualif, value, OnModified); }
      }

      [DataField("thirdplace")]
      [DataMember]
      public bool ThirdPlace
      {
         get { return GetProperty(() => ThirdPlace); }
         set { SetProperty(() => ThirdPlace, value, OnModified); }
      }

      #endregion

      #region IDetachable

      /// <summary>
      /// Only Detach sets this flag; outside code can read it but not write it.
      /// </summary>
      public bool IsDetached { get; private set; }

      /// <summary>
      /// These names are resolved once per type from the property expressions and then shared by
      /// all instances. Assign raises notifications with them, so the strings stay in step if a
      /// property is renamed.
      /// </summary>
      private readonly static string CourtCountPropertyNameInternal = ExpressionUtils.GetPropertyName<CompetitionAttributeModel>(model => model.CourtCount);
      private readonly static string DayCountPropertyNameInternal = ExpressionUtils.GetPropertyName<CompetitionAttributeModel>(model => model.DayCount);
      private readonly static string InvertColorsPropertyNameInternal = ExpressionUtils.GetPropertyName<CompetitionAttributeModel>(model => model.InvertColors);
      /// <summary>
      /// These instance accessors expose the cached static names, so callers can match
      /// notifications without string literals.
      /// </summary>
      public string CourtCountPropertyName => CourtCountPropertyNameInternal;
      public string DayCountPropertyName => DayCountPropertyNameInternal;
      public string InvertColorsPropertyName => InvertColorsPropertyNameInternal;
      private void CompetitionAttributeModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         switch (e.PropertyName)
         {
         }
      }

      /// <summary>
      /// Detaches the model.
      /// </summary>
      public void Detach()
      {
         // Guard
         if (IsDetached)
         {
            // A repeated call returns here, so calling Detach twice has the same effect as calling
            // it once.
            return;
         }

         // Detach self
         IsDetached = true;
      }
      #endregion

      #region IAssignable

      /// <summary>
      /// Assigns this model to another of the same type.
      /// </summary>
      /// <param name="model">The model to assign to.</param>
      void IAssignable<CompetitionAttributeModel>.Assign(CompetitionAttributeModel model)
      {
         // A null model throws NullReferenceException on this first read, before any setting has
         // changed. Because the copy runs in order, a failure partway would leave earlier settings
         // already updated.
         CourtCount = model.CourtCount;
         DayCount = model.DayCount;
         FightBreak = model.FightBreak;
         InvertColors = model.InvertColors;
         NumberingType = model.NumberingType;
         RoundBreak = model.RoundBreak;
         RoundCount = model.RoundCount;
         RoundDuration = model.RoundDuration;
         ShowTechQualif = model.ShowTechQualif;
         ThirdPlace = model.ThirdPlace;
         // Each changed value notifies and marks the model modified; court count, day count and
         // colour inversion are raised once more.
         OnPropertyChanged(CourtCountPropertyNameInternal);
         OnPropertyChanged(DayCountPropertyNameInternal);
         OnPropertyChanged(InvertColorsPropertyNameInternal);
      }
      #endregion

      /// <summary>
      /// Model initialization method; distinct from the constructor.
      /// </summary>
      protected override void InternalInitialize()
      {
      }

      #region IDataTransferObject

      /// <summary>
      /// One factory is shared by every instance of this type. Both IDataTransferObject members
      /// pass this instance and the field name to it.
      /// </summary>
      private static IDataTransferObjectFactory _dtoFactory = new DataTransferObjectFactory(typeof(CompetitionAttributeModel));
      object IDataTransferObject.GetFieldValue(string fieldName)
      {
         return _dtoFactory.GetFieldValue(this, fieldName);
      }

      /// <summary>
      /// The value is handed to the factory unchanged; this method does no conversion or checks of
      /// its own.
      /// </summary>
      void IDataTransferObject.SetFieldValue(string fieldName, object value)
      {
         _dtoFactory.SetFieldValue(this, fieldName, value);
      }
      #endregion

      #region IDataErrorInfo
      string IDataErrorInfo.Error
      {
         // Returning null follows the IDataErrorInfo convention for "no object-level error".
         get { return null; }
      }

      string IDataErrorInfo.this[string columnName]
      {
         // The result is null for every column name, so bindings that use this indexer never see a
         // validation error.
         get { return null; }
      }
      #endregion
   }
}
