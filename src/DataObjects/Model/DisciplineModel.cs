/*
 * Holds a discipline as a data object: its ids, sex and age category, value range, name,
 * description and display title, plus run-time links to age and sex models, fights and teams.
 * Properties marked with a column name are read and written by field name through one
 * data-transfer factory that all instances share. Some properties keep their values through the
 * base class's GetProperty/SetProperty; the rest use plain auto-properties. Instances sort by
 * title using ordinal comparison. A clone is a new object that shares the age and sex models, and
 * each instance can be detached once.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using GaldeDex.Data;
using GaldeDex.Model;

namespace GaldeDex.DataObjects.Model
{
    [DebuggerDisplay("Id={Id}, ExtId={ExtId}, Name={Name}, Title={Title}")]
    internal class DisciplineModel : NotifyModifiedModel, IDisciplineModel, INotifyPropertyChanged, IDataTransferObject, IDataRuntimeObject, INotifyModified, ICloneable<IDisciplineModel>, ICloneable, IAssignable<IDisciplineModel>, IComparable, IDetachable
    {
        #region Variables

        /// <summary>
        /// These three names are resolved once, from lambdas, so the IdPropertyName,
        /// DescPropertyName and TitlePropertyName accessors and the property-changed check return
        /// the same strings without repeated lookups.
        /// </summary>
        private static readonly string IdPropertyNameInternal;
        private static readonly string DescPropertyNameInternal;
        private static readonly string TitlePropertyNameInternal;
        private static readonly IDataTransferObjectFactory _dtoFactory;

        #endregion

        #region Constructors

        static DisciplineModel()
        {
            IdPropertyNameInternal = ExpressionUtils.GetPropertyName<DisciplineModel>(x => x.Id);
            DescPropertyNameInternal = ExpressionUtils.GetPropertyName<DisciplineModel>(x => x.Desc);
            TitlePropertyNameInternal = ExpressionUtils.GetPropertyName<DisciplineModel>(x => x.Title);
            // A single factory is built for this type and used by every instance's GetFieldValue
            // and SetFieldValue.
            _dtoFactory = new DataTransferObjectFactory(typeof(DisciplineModel));
        }

        public DisciplineModel()
        {
            Init();
        }

        private void Init()
        {

        }

        ~DisciplineModel()
        {
        }
        #endregion

        #region Properties

        #region IDisciplineModel Members

        /// <summary>
        /// Id, ExtId, ActivityId and AgeCat are plain auto-properties: setting them stores the
        /// value only and does not pass through SetProperty, unlike Sex, ValueFrom, ValueTo, Name
        /// and Desc.
        /// </summary>
        [DataField("id")]
        [DataMember]
        public Int64? Id
        {
            get;
            set;
        }

        [DataField("extid")]
        [DataMember]
        public Int64? ExtId
        {
            get;
            set;
        }

        [DataMember]
        [DataField("activity_id")]
        public Int64? ActivityId
        {
            get;
            set;
        }

        [DataMember]
        [DataField("sex_id")]
        public String Sex
        {
            get { return GetProperty(() => Sex); }
            set { SetProperty(() => Sex, value); }
        }

        [DataField("agecat_id")]
        [DataMember]
        public Int64? AgeCat
        {
            get;
            set;
        }

        [DataMember]
        [DataField("valuefrom")]
        public Int32? ValueFrom
        {
            get { return GetProperty(() => ValueFrom); }
            set { SetProperty(() => ValueFrom, value); }
        }

        [DataField("valueto")]
        [DataMember]
        public Int32? ValueTo
        {
            get { return GetProperty(() => ValueTo); }
            set { SetProperty(() => ValueTo, value); }
        }

        [DataMember]
        [DataField("name")]
        public String Name
        {
            get { return GetProperty(() => Name); }
            set { SetProperty(() => Name, value); }
        }

        [DataField("desc")]
        [DataMember]
        public String Desc
        {
            get { return GetProperty(() => Desc); }
            set { SetProperty(() => Desc, value); }
        }

        public IAgeModel AgeModel
        {
            get;
            set;
        }

        public ObservableCollection<IFightModel> Fights
        {
            get;
            set;
        }

        public ObservableCollection<ITeamModel<TeamAttributeModel, SportsmanAttributeModel>> Teams
        {
            get;
            set;
        }

        /// <summary>
        /// The setter returns early when the value is unchanged, so HasThirdPlace is raised only on
        /// a real change, for example false to true, and not on a repeated true.
        /// </summary>
        public bool HasThirdPlace
        {
            get { return _hasThirdPlace; }
            set
            {
                if (_hasThirdPlace == value)
                    return;
                _hasThirdPlace = value;
                OnPropertyChanged("HasThirdPlace");
            }
        }
        private bool _hasThirdPlace;

        /// <summary>
        /// The draw's check: 100 when the discipline's lots are missing or repeated, else 0. It is
        /// set at run time and, being no edit, notifies nothing.
        /// </summary>
        public int Error
        {
            get;
            set;
        }

        public bool IsDetached
        {
            get;
            private set;
        }

        public ISexModel SexModel
        {
            get;
            set;
        }

        /// <summary>
        /// The discipline's name, unless another title is set.
        /// </summary>
        public String Title
        {
            // With no title set and Name "Kata", this returns "Kata". After Title = "Finals" it
            // returns "Finals", and setting Title back to null restores the fallback to Name. The
            // setter raises no change notification.
            get { return _title ?? Name; }
            set { _title = value; }
        }
        private String _title;

        /// <summary>
        /// UID is serialized but has no column name, unlike the other data members.
        /// </summary>
        [DataMember]
        public Guid UID
        {
            get;
            set;
        }
        #endregion

        #region IDataRuntimeObject Members

        public String DescPropertyName
        {
            get
            {
                return (DescPropertyNameInternal);
            }
        }

        public String IdPropertyName
        {
            get
            {
                return (IdPropertyNameInternal);
            }
        }

        public String TitlePropertyName
        {
            get
            {
                return (TitlePropertyNameInternal);
            }
        }
        #endregion
        #endregion

        #region Event Handlers


        private void AgeModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void DisciplineModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ((e.PropertyName == DescPropertyNameInternal)
                || (e.PropertyName == IdPropertyNameInternal)
                || (e.PropertyName == TitlePropertyNameInternal))
            {
            }
        }

        private void OnAgeModelChanged(IAgeModel oldAgeModel)
        {
        }

        private void OnSexModelChanged(ISexModel oldSexModel)
        {
        }
        #endregion

        #region Methods

        #region IComparable Members

        int IComparable.CompareTo(object obj)
        {
            // Compares by ordinal character code, so "Zeta" sorts before "alpha". The cast throws
            // when obj is not an IDisciplineModel.
            return string.CompareOrdinal(Title, ((IDisciplineModel)obj).Title);
        }
        #endregion

        #region IDetachable Members

        public void Detach()
        {
            // The guard makes repeated calls harmless: the base-class notifications for SexModel
            // and AgeModel run only on the first call. IsDetached has a private setter and is set
            // true only here.
            if (IsDetached == false)
            {
                NotifyAssignedModelClearEvents(SexModel);
                NotifyAssignedModelClearEvents(AgeModel);
                IsDetached = true;
            }
        }
        #endregion

        #region Helpers

        protected override void InternalInitialize()
        {
        }
        public override string ToString()
        {
            // Returns Title, so this is null when both the title and Name are null.
            return Title;
        }

        private void UpdateTitle()
        {
        }
        #endregion

        #region IAssignable<M> Members

        void IAssignable<IDisciplineModel>.Assign(IDisciplineModel model)
        {
        }
        #endregion
        #endregion

        #region ICloneable Members

        object ICloneable.Clone()
        {
            // Returns the same object as the typed Clone below.
            return ((this as ICloneable<IDisciplineModel>).Clone());
        }
        #endregion

        #region ICloneable<IDisciplineModel> Members

        IDisciplineModel ICloneable<IDisciplineModel>.Clone()
        {
            // The new instance starts with IsDetached false, and its HasThirdPlace, Error, Fights
            // and Teams keep their defaults because they are not copied.
            DisciplineModel clone = new DisciplineModel();
            clone.Id = Id;
            clone.ExtId = ExtId;
            clone.ActivityId = ActivityId;
            clone.Sex = Sex;
            clone.AgeCat = AgeCat;
            clone.ValueFrom = ValueFrom;
            clone.ValueTo = ValueTo;
            clone.Name = Name;
            clone.Desc = Desc;
            // This copies the computed Title, so the clone's own title field is always set. If the
            // source had no title, the clone keeps the source's Name as its title even if the
            // clone's Name changes later.
            clone.Title = Title;
            clone.UID = UID;
            // The same AgeModel and SexModel references are assigned to the clone, so both objects
            // point at one age model and one sex model.
            clone.AgeModel = AgeModel;
            clone.SexModel = SexModel;
            return clone;
        }
        #endregion

        #region IDataTransferObject Members

        object IDataTransferObject.GetFieldValue(string fieldName)
        {
            // Field lookup by name is handed to the shared factory, which was created for the
            // DisciplineModel type.
            return _dtoFactory.GetFieldValue(this, fieldName);
        }

        void IDataTransferObject.SetFieldValue(string fieldName, object value)
        {
            _dtoFactory.SetFieldValue(this, fieldName, value);
        }
        #endregion
    }
}
