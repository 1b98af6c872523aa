/*
 * Holds one age group as a change-notifying model. Its mapped setters skip unchanged values, store
 * the new one and raise PropertyChanged under the schema name of their DataField key. The
 * constructor subscribes a handler straight away, so from then on every notification, unfiltered,
 * goes to OnModified. Title is derived text built from Name, AgeFrom and AgeTo: it is rebuilt when
 * either age bound changes and when InternalInitialize runs, and instances sort by it through
 * IComparable. Field access by name, cloning and assigning are delegated to the shared DTO factory
 * and base helpers.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using GaldeDex.Data;
using GaldeDex.Model;

namespace GaldeDex.DataObjects.Model
{
    [DebuggerDisplay("Id={Id}, ExtId={ExtId}, Name={Name}, AgeFrom={AgeFrom}, AgeTo={AgeTo}")]
    internal class AgeModel : NotifyModifiedModel, IAgeModel
    {
        /// <summary>
        /// These three names are resolved once per type from property-access lambdas and returned
        /// by IdPropertyName, NamePropertyName and TitlePropertyName.
        /// </summary>
        private static readonly string IdPropertyNameInternal = ExpressionUtils.GetPropertyName((AgeModel ag) => ag.Id);
        private static readonly string NamePropertyNameInternal = ExpressionUtils.GetPropertyName((AgeModel ag) => ag.Name);
        private static readonly string TitlePropertyNameInternal = ExpressionUtils.GetPropertyName((AgeModel ag) => ag.Title);
        /// <summary>
        /// Shared by all instances; setters turn DataField keys into notified names through its
        /// ObjectSchema.
        /// </summary>
        private static readonly IDataTransferObjectFactory _dtoFactory = new DataTransferObjectFactory(typeof(AgeModel));

        private long? _id;
        private long? _extId;
        private long? _activityId;
        private int? _ageFrom;
        private int? _ageTo;
        private string _name;
        private bool? _isDateRelated;
        private bool _isDetached;
        /// <summary>
        /// _title holds derived text rather than a mapped field, and _uid is serialized but has no
        /// DataField key.
        /// </summary>
        private string _title;
        private Guid _uid;

        public AgeModel()
        {
            // Subscribing here means that even values set while a new instance is being filled
            // reach OnModified.
            Init();
        }

        private void Init()
        {
            #region Тело метода

            PropertyChanged += AgeModel_PropertyChanged;

            #endregion
        }

        ~AgeModel()
        {
        }

        #region IAgeModel Members

        [DataMember]
        [DataField("id")]
        public long? Id
        {
            get
            {
                #region Тело метода

                return _id;

                #endregion
            }
            set
            {
                #region Тело метода

                if (value == _id)
                {
                    return;
                }

                _id = value;
                OnPropertyChanged(_dtoFactory.ObjectSchema.GetFieldName("id"));

                #endregion
            }
        }

        [DataMember]
        [DataField("extid")]
        public long? ExtId
        {
            get
            {
                #region Тело метода

                return _extId;

                #endregion
            }
            set
            {
                #region Тело метода

                if (value == _extId)
                {
                    return;
                }

                _extId = value;
                OnPropertyChanged(_dtoFactory.ObjectSchema.GetFieldName("extid"));

                #endregion
            }
        }

        [DataMember]
        [DataField("activity_id")]
        public long? ActivityId
        {
            get
            {
                #region Тело метода

                return _activityId;

                #endregion
            }
            set
            {
                #region Тело метода

                if (value == _activityId)
                {
                    return;
                }

                _activityId = value;
                OnPropertyChanged(_dtoFactory.ObjectSchema.GetFieldName("activity_id"));

                #endregion
            }
        }

        [DataMember]
        [DataField("agefrom")]
        public int? AgeFrom
        {
            get
            {
                #region Тело метода

                return _ageFrom;

                #endregion
            }
            set
            {
                #region Тело метода

                // An int? comparison treats two nulls as equal, so clearing an already empty bound
                // does nothing.
                if (value == _ageFrom)
                {
                    return;
                }

                _ageFrom = value;
                // The title is rebuilt before this bound's own notification, so listeners hear of
                // the Title change first.
                UpdateTitle();
                OnPropertyChanged(_dtoFactory.ObjectSchema.GetFieldName("agefrom"));

                #endregion
            }
        }

        [DataMember]
        [DataField("ageto")]
        public int? AgeTo
        {
            get
            {
                #region Тело метода

                return _ageTo;

                #endregion
            }
            set
            {
                #region Тело метода

                if (value == _ageTo)
                {
                    return;
                }

                _ageTo = value;
                UpdateTitle();
                OnPropertyChanged(_dtoFactory.ObjectSchema.GetFieldName("ageto"));

                #endregion
            }
        }

        [DataMember]
        [DataField("name")]
        public string Name
        {
            get
            {
                #region Тело метода

                return _name;

                #endregion
            }
            set
            {
                #region Тело метода

                // Compared by reference. A Name change does not rebuild Title, which keeps its old
                // text until an age bound changes or InternalInitialize runs.
                if (ReferenceEquals(_name, value))
                {
                    return;
                }

                _name = value;
                OnPropertyChanged(_dtoFactory.ObjectSchema.GetFieldName("name"));

                #endregion
            }
        }

        [DataMember]
        [DataField("is_date_related")]
        public bool? IsDateRelated
        {
            get
            {
                #region Тело метода

                return _isDateRelated;

                #endregion
            }
            set
            {
                #region Тело метода

                if (value == _isDateRelated)
                {
                    return;
                }

                _isDateRelated = value;
                OnPropertyChanged(_dtoFactory.ObjectSchema.GetFieldName("is_date_related"));

                #endregion
            }
        }

        public bool IsDetached
        {
            get
            {
                #region Тело метода

                return _isDetached;

                #endregion
            }
            private set
            {
                #region Тело метода

                _isDetached = value;

                #endregion
            }
        }

        public string Title
        {
            get
            {
                #region Тело метода

                return _title;

                #endregion
            }
            set
            {
                #region Тело метода

                // Compared by reference, so a newly joined string with the same text can still
                // raise a Title notification.
                if (ReferenceEquals(_title, value))
                {
                    return;
                }

                _title = value;
                OnPropertyChanged("Title");

                #endregion
            }
        }
        
        /// <summary>
        /// Serialized as a data member but absent from the DTO schema, so it is notified by literal
        /// name.
        /// </summary>
        [DataMember]
        public Guid UID
        {
            get
            {
                #region Тело метода

                return _uid;

                #endregion
            }
            set
            {
                #region Тело метода

                if (value == _uid)
                {
                    return;
                }

                _uid = value;
                OnPropertyChanged("UID");

                #endregion
            }
        }

        public string IdPropertyName
        {
            get { return IdPropertyNameInternal; }
        }

        public string NamePropertyName
        {
            get { return NamePropertyNameInternal; }
        }

        public string TitlePropertyName
        {
            get { return TitlePropertyNameInternal; }
        }

        #endregion

        private void AgeModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            #region Тело метода

            // Every name is forwarded, including Title and UID, which have no DataField key.
            OnModified(e.PropertyName);

            #endregion
        }

        #region IComparable Members

        int IComparable.CompareTo(object obj)
        {
            #region Тело метода

            // A null or non-AgeModel argument is compared as a null title. string.Compare is
            // culture-sensitive and ranks null before any string, so a title "A" against null
            // gives a positive result.
            AgeModel other = obj as AgeModel;
            return string.Compare(Title, other != null ? other.Title : null);

            #endregion
        }

        #endregion

        #region IDetachable Members

        public void Detach()
        {
            #region Тело метода

            if (IsDetached)
            {
                return;
            }

            // Detaching is one-way, and repeat calls do nothing.
            IsDetached = true;

            #endregion
        }

        #endregion

        protected override void InternalInitialize()
        {
            #region Тело метода

            // Rebuilding here brings Title in line with Name and both bounds once values are set,
            // including a Name change that alone would not update it.
            UpdateTitle();

            #endregion
        }

        private void UpdateTitle()
        {
            #region Тело метода

            // string.Join takes the three values as objects and separates them with single spaces,
            // and a null bound becomes empty text. Example: Name "Juniors", AgeFrom 12 and AgeTo
            // 14 give "Juniors 12 14", while AgeTo null gives "Juniors 12 " with a trailing space.
            Title = string.Join(" ", Name, AgeFrom, AgeTo);

            #endregion
        }

        #region IAssignable<IAgeModel> Members

        void IAssignable<IAgeModel>.Assign(IAgeModel model)
        {
            #region Тело метода

            // Copying from another model is left to the base AssignInternal.
            AssignInternal(model);

            #endregion
        }

        #endregion

        #region ICloneable<IAgeModel> Members

        object ICloneable.Clone()
        {
            #region Тело метода

            // The non-generic Clone forwards to the typed one, so both return the same kind of
            // copy.
            return (this as ICloneable<IAgeModel>).Clone();

            #endregion
        }

        IAgeModel ICloneable<IAgeModel>.Clone()
        {
            #region Тело метода

            // The new AgeModel's constructor has already subscribed its handler, so any property
            // set on it while CloneInternal fills it reaches OnModified.
            return CloneInternal(new AgeModel());

            #endregion
        }

        #endregion

        #region IDataTransferObject Members

        object IDataTransferObject.GetFieldValue(string fieldName)
        {
            #region Тело метода

            // Fields are addressed by DataField key, such as "agefrom", not by property name.
            return _dtoFactory.GetFieldValue(this, fieldName);

            #endregion
        }

        void IDataTransferObject.SetFieldValue(string fieldName, object value)
        {
            #region Тело метода

            _dtoFactory.SetFieldValue(this, fieldName, value);

            #endregion
        }

        #endregion
    }
}
