/*
 * Internal model of one win reason. It holds an id, an external id, an activity link, a name, a
 * short name, a default flag and a sort order. Stored values are tagged with DataField column
 * names, and reading or writing them by field name goes through a per-type
 * DataTransferObjectFactory. Title is computed rather than stored. The InternalInitialize override
 * raises a change notification for Title so listeners re-read it. Instances sort by OrderBy. Both
 * Clone forms copy through the same Assign path.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GaldeDex.Data;
using GaldeDex.Model;
using GaldeDex.Properties;

namespace GaldeDex.DataObjects.Model
{
    [DebuggerDisplay("Id={Id}, ExtId={ExtId}, Name={Name}, Title={Title}")]
    internal class WinReasonModel
        : NotifyModifiedModel
        , IWinReasonModel
    {
        #region private fields
        /// <summary>
        /// The property names are taken once from lambda expressions, so a property rename keeps
        /// these strings in step. They back the *PropertyName getters and the Title notification.
        /// </summary>
        private static readonly string IdPropertyNameInternal = ExpressionUtils.GetPropertyName<WinReasonModel>(u => u.Id);
        private static readonly string NamePropertyNameInternal = ExpressionUtils.GetPropertyName<WinReasonModel>(u => u.Name);
        private static readonly string ShortNamePropertyNameInternal = ExpressionUtils.GetPropertyName<WinReasonModel>(u => u.ShortName);
        private static readonly string TitlePropertyNameInternal = ExpressionUtils.GetPropertyName<WinReasonModel>(u => u.Title);

        private bool _flag = false;

        /// <summary>
        /// Static, so a single factory built for this type serves every instance.
        /// </summary>
        private static readonly IDataTransferObjectFactory _dtoFactory = new DataTransferObjectFactory(typeof(WinReasonModel));
        #endregion

        #region ctor / dtor
        public WinReasonModel() : base()
        {
            Init();
        }
        ~WinReasonModel()
        {
        }
        #endregion

        #region private methods
        private void Init()
        {
            this.PropertyChanged += WinReasonModel_PropertyChanged;
        }
        #endregion
        #region IWinReasonModel implementation

        #region title
        /// <summary>
        /// The value is derived on each read. Example: with Name and Id both null it returns the
        /// WinReason resource text. With Id 5 and Name null it returns null. With Name "Points" it
        /// returns "Points".
        /// </summary>
        public string Title
        {
            get
            {
                if ((Name == null) && (Id == null))
                    return MyResources.ResourceManager.WinReason;
                return Name;
            }
            set
            {
            }
        }
        #endregion

        #region id
        /// <summary>
        /// DataField gives the storage field name, and DataMember includes the property in
        /// data-contract serialization.
        /// </summary>
        [DataMember]
        [DataField("id")]
        public long? Id
        {
            get;
            set;
        }
        #endregion

        #region ext ID
        [DataMember]
        [DataField("extid")]
        public long? ExtId
        {
            get;
            set;
        }
        #endregion

        #region detached flag
        /// <summary>
        /// Only Detach sets this, and only to true. Nothing in this class resets it.
        /// </summary>
        public bool IsDetached
        {
            get;
            private set;
        }
        #endregion

        #region ActivityId
        [DataField("activity_id")]
        [DataMember]
        public long? ActivityId
        {
            get;
            set;
        }
        #endregion

        #region Name
        [DataField("name")]
        [DataMember]
        public string Name
        {
            get;
            set;
        }
        #endregion

        #region ShortName
        [DataMember]
        [DataField("shortname")]
        public string ShortName
        {
            get;
            set;
        }
        #endregion

        #region IsDefault
        [DataField("is_default")]
        [DataMember]
        public bool IsDefault
        {
            get;
            set;
        }
        #endregion

        #region OrderBy
        [DataField("orderby")]
        [DataMember]
        public int OrderBy
        {
            get;
            set;
        }
        #endregion

        #region Uid
        /// <summary>
        /// UID carries DataMember but no DataField, unlike the other stored properties.
        /// </summary>
        [DataMember]
        public Guid UID
        {
            get;
            set;
        }
        #endregion


        #region IdPropertyName
        public string IdPropertyName
        {
            get
            {
                return IdPropertyNameInternal;
            }
        }
        #endregion
        #region NamePropertyName
        public string NamePropertyName
        {
            get
            {
                return NamePropertyNameInternal;
            }
        }
        #endregion
        #region ShortNamePropertyName
        public string ShortNamePropertyName
        {
            get
            {
                return ShortNamePropertyNameInternal;
            }
        }
        #endregion
        #region TitlePropertyName
        public string TitlePropertyName
        {
            get
            {
                return TitlePropertyNameInternal;
            }
        }
        #endregion
        #endregion
        #region event handlers
        void WinReasonModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
        #endregion

        #region IComparable
        /// <summary>
        /// A null argument or one that is not an IWinReasonModel returns -1, which places this
        /// instance first. Otherwise the result comes from OrderBy alone. For example, 2 against 5
        /// gives a negative value, and equal OrderBy values give 0 whatever the names.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            if (obj == null)
                return -1;

            var m = obj as IWinReasonModel;

            if (m == null)
                return -1;

            return OrderBy.CompareTo(m.OrderBy);
        }
        #endregion

        #region IDetachable
        public void Detach()
        {
            this.IsDetached = true;
        }
        #endregion
        #region InternalInitialize
        /// <summary>
        /// Title depends on Name and Id, so it has no setter that would notify. This hook is where
        /// listeners learn of it.
        /// </summary>
        protected override void InternalInitialize()
        {
            // The title is announced once the values are in place.
            UpdateTitle();
        }
        #endregion

        #region private methods
        private void UpdateTitle()
        {
            // No value changes here. The method only raises PropertyChanged with the name Title.
            OnPropertyChanged(TitlePropertyNameInternal);
        }
        #endregion

        #region IAssignable<IWinReasonModel>
        /// <summary>
        /// This is an explicit interface implementation, so it can only be reached through an
        /// IAssignable&lt;IWinReasonModel&gt; reference. That is why the Clone methods cast. The
        /// copying itself is done by the inherited AssignInternal.
        /// </summary>
        void IAssignable<IWinReasonModel>.Assign(IWinReasonModel model)
        {
            AssignInternal(model);
        }
        #endregion

        #region ICloneable
        /// <summary>
        /// Each clone is a new instance filled by assigning this one into it. What gets copied is
        /// decided by AssignInternal, not by the clone methods.
        /// </summary>
        object ICloneable.Clone()
        {
            var o = new WinReasonModel();
            ((IAssignable<IWinReasonModel>)o).Assign(this);
            return o;
        }
        IWinReasonModel ICloneable<IWinReasonModel>.Clone()
        {
            var o = new WinReasonModel();
            ((IAssignable<IWinReasonModel>)o).Assign(this);
            return o;
        }
        #endregion

        #region IDataTransferObject
        /// <summary>
        /// Reads and writes by field name are passed to the shared factory together with this
        /// instance.
        /// </summary>
        object IDataTransferObject.GetFieldValue(string fieldName)
        {
            return _dtoFactory.GetFieldValue(this, fieldName);
        }
        void IDataTransferObject.SetFieldValue(string fieldName, object value)
        {
            _dtoFactory.SetFieldValue(this, fieldName, value);
        }
        #endregion
    }
}
