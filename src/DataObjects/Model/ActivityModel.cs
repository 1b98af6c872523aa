/*
 * Holds one activity of a competition as a change-notifying model. Each mapped setter skips an
 * unchanged value, stores the new one and raises PropertyChanged under the name the DTO schema
 * gives its DataField key. Once InternalInitialize has subscribed the handler, these notifications
 * go on to OnModified. Setting Competition moves the model between competitions' Activitys
 * collections and copies the competition's Type, and a Type change is pushed to the other
 * activities of that competition. ActivityString is derived lazily from Type and points back at
 * its owning activity. Field access by name, cloning and assigning go through the shared factory
 * or base helpers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using GaldeDex.Data;
using GaldeDex.Data.Model;
using GaldeDex.Model;

namespace GaldeDex.DataObjects.Model
{
    [DebuggerDisplay("Id={Id}, ExtId={ExtId}, Name={Name}, ActivityString={ActivityString}")]
    internal partial class ActivityModel : NotifyModifiedModel, IActivityModel
    {
        /// <summary>
        /// Resolved once per type from a property-access lambda, so NamePropertyName returns the
        /// same string on every call.
        /// </summary>
        private static readonly string NamePropertyNameInternal = ExpressionUtils.GetPropertyName((CompetitionModel comp) => comp.Name);
        /// <summary>
        /// Shared by all instances: setters turn a DataField key such as "id" into the notified
        /// name through its ObjectSchema, and GetFieldValue and SetFieldValue look fields up
        /// through it.
        /// </summary>
        private static readonly IDataTransferObjectFactory _dtoFactory = new DataTransferObjectFactory(typeof(ActivityModel));

        private long? _id;
        private long? _extId;
        private long _competitionId;
        private ulong _type;
        private string _name;
        private bool _isTeam;
        private int _order;
        private IActivityString _activityString;
        private ICompetitionModel _competition;
        private bool _isDetached;

        public ActivityModel()
        {
        }

        ~ActivityModel()
        {
        }

        #region IActivityModel Members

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

                // An unchanged value returns before notifying, so listeners and OnModified see
                // only real changes; for long? two nulls count as equal.
                if (value == _id)
                {
                    return;
                }

                _id = value;
                // The raised name comes from the schema lookup of the DataField key rather than a
                // literal property name.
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
        [DataField("competition_id")]
        public long CompetitionId
        {
            get
            {
                #region Тело метода

                return _competitionId;

                #endregion
            }
            set
            {
                #region Тело метода

                if (value == _competitionId)
                {
                    return;
                }

                _competitionId = value;
                OnPropertyChanged(_dtoFactory.ObjectSchema.GetFieldName("competition_id"));

                #endregion
            }
        }

        [DataMember]
        [DataField("type")]
        public ulong Type
        {
            get
            {
                #region Тело метода

                return _type;

                #endregion
            }
            set
            {
                #region Тело метода

                if (value == _type)
                {
                    return;
                }

                _type = value;
                // OnTypeChanged runs before this model's own notification, so the other activities
                // of the competition already carry the new type when listeners hear of it.
                // Example: with A and B in one competition, setting A.Type to 5 sets B.Type to 5
                // and then A.Type to 5 again, which the guard above drops.
                OnTypeChanged();
                OnPropertyChanged(_dtoFactory.ObjectSchema.GetFieldName("type"));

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

                // Strings are compared by reference, so an equal text held in another instance
                // still counts as a change and is notified.
                if (ReferenceEquals(value, _name))
                {
                    return;
                }

                _name = value;
                OnPropertyChanged(_dtoFactory.ObjectSchema.GetFieldName("name"));

                #endregion
            }
        }

        [DataMember]
        [DataField("is_team")]
        public bool IsTeam
        {
            get
            {
                #region Тело метода

                return _isTeam;

                #endregion
            }
            set
            {
                #region Тело метода

                if (value == _isTeam)
                {
                    return;
                }

                _isTeam = value;
                OnPropertyChanged(_dtoFactory.ObjectSchema.GetFieldName("is_team"));

                #endregion
            }
        }

        [DataMember]
        [DataField("orderby")]
        public int Order
        {
            get
            {
                #region Тело метода

                return _order;

                #endregion
            }
            set
            {
                #region Тело метода

                if (value == _order)
                {
                    return;
                }

                _order = value;
                OnPropertyChanged(_dtoFactory.ObjectSchema.GetFieldName("orderby"));

                #endregion
            }
        }

        public IActivityString ActivityString
        {
            get
            {
                #region Тело метода

                // The activity string (sport, kind and its points table) follows the type.
                if (_activityString == null && _type != 0)
                    ActivityString = (ActivityString)_type;
                // With Type 0 nothing is derived and null is returned; otherwise the first read
                // goes through the setter below, which links the string and raises ActivityString,
                // so a read can reach OnModified.
                return _activityString;

                #endregion
            }
            set
            {
                #region Тело метода

                if (ReferenceEquals(value, _activityString))
                {
                    return;
                }

                // The previous string is unlinked so it no longer points back at this activity,
                // and the new one is then given this activity as its owner.
                if (_activityString != null)
                {
                    _activityString.Activity = null;
                }
                _activityString = value;
                if (_activityString != null)
                {
                    _activityString.Activity = this;
                }
                // Notified by literal name because this property has no DataField key in the
                // schema.
                OnPropertyChanged("ActivityString");

                #endregion
            }
        }

        public ICompetitionModel Competition
        {
            get
            {
                #region Тело метода

                return _competition;

                #endregion
            }
            set
            {
                #region Тело метода

                if (ReferenceEquals(value, _competition))
                {
                    return;
                }

                // The field is set before OnCompetitionChanged runs because Activitys and the Type
                // copy there read the new Competition.
                ICompetitionModel oldCompetition = _competition;
                _competition = value;
                OnCompetitionChanged(oldCompetition);
                OnPropertyChanged("Competition");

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
            // Only Detach sets this, and only to true.
            private set
            {
                #region Тело метода

                _isDetached = value;

                #endregion
            }
        }

        public string NamePropertyName
        {
            get { return NamePropertyNameInternal; }
        }

        /// <summary>
        /// The activities of the same competition; null without a competition.
        /// </summary>
        private ICollection<IActivityModel> Activitys
        {
            get { return Competition != null ? Competition.Activitys : null; }
        }

        #endregion

        /// <summary>
        /// Forwards every change to OnModified, including ActivityString and Competition, which
        /// have no storage field; the model's own modified and initialized states are no change.
        /// </summary>
        private void ActivityModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            #region Тело метода

            if (e.PropertyName == nameof(IsModified) || e.PropertyName == nameof(IsInitialized))
                return;
            OnModified(e.PropertyName);

            #endregion
        }

        private void OnCompetitionChanged(ICompetitionModel oldCompetition)
        {
            #region Тело метода

            // Moves this model from the old competition's collection to the new one; setting
            // Competition to null only removes it.
            if (oldCompetition != null)
            {
                oldCompetition.Activitys.Remove(this);
            }
            if (Competition != null)
            {
                Competition.Activitys.Add(this);
                // The copy goes through the Type setter, so a differing type is pushed to every
                // activity now in that competition, this one included; an equal type changes
                // nothing.
                Type = Competition.Type;
            }

            #endregion
        }

        private void OnTypeChanged()
        {
            #region Тело метода

            // Without a competition there is no collection to update, and only this model's own
            // field has changed.
            if (Activitys != null)
            {
                // This model is in the collection too; its own setter returns at once because the
                // value is already stored.
                foreach (IActivityModel modelActivityModel in Activitys)
                {
                    modelActivityModel.Type = Type;
                }
            }

            #endregion
        }

        #region IDetachable Members

        public void Detach()
        {
            #region Тело метода

            // Detaching is one-way, and repeat calls do nothing.
            if (IsDetached)
            {
                return;
            }

            IsDetached = true;

            #endregion
        }

        #endregion

        protected override void InternalInitialize()
        {
            #region Тело метода

            // Until this subscription exists, setters still raise PropertyChanged but nothing is
            // forwarded to OnModified, so values set before initialization are not passed on as
            // modifications.
            PropertyChanged += ActivityModel_PropertyChanged;

            #endregion
        }

        /// <summary>
        /// Copying from another model is left to the base AssignInternal.
        /// </summary>
        void IActivityModel.Assign(IActivityModel model)
        {
            #region Тело метода

            AssignInternal(model);

            #endregion
        }

        #region ICloneable<IActivityModel> Members

        object ICloneable.Clone()
        {
            #region Тело метода

            // The non-generic Clone forwards to the typed one, so both return the same kind of
            // copy.
            return (this as ICloneable<IActivityModel>).Clone();

            #endregion
        }

        IActivityModel ICloneable<IActivityModel>.Clone()
        {
            #region Тело метода

            // A fresh ActivityModel is handed to CloneInternal to be filled; its change handler is
            // not subscribed until its own InternalInitialize runs.
            return CloneInternal(new ActivityModel());

            #endregion
        }

        #endregion

        #region IDataTransferObject Members

        object IDataTransferObject.GetFieldValue(string fieldName)
        {
            #region Тело метода

            // Fields are addressed by DataField key, such as "competition_id", not by property
            // name.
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
