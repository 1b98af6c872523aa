/*
 * Holds one sportsman's record as a change-tracked model. Most properties are read and written
 * through the base class's GetProperty/SetProperty, and each carries a DataField column name and a
 * DataMember mark for data-contract serialization. One factory is built for the type and serves
 * GetFieldValue and SetFieldValue by field name. InternalInitialize wires the property handler and
 * builds FIO from Lastname and Firstname, and while the model is attached, property changes
 * rebuild FIO and can mark the model modified. Clone and Assign copy values through AssignInternal
 * and then adjust the flags.
 */
using System;
using System.Diagnostics;
using System.Linq.Expressions;

using System.Runtime.Serialization;

using GaldeDex.Data;
using GaldeDex.Model;


namespace GaldeDex.DataObjects.Model
{
    /// <summary>
    /// Only members marked DataMember take part in data-contract serialization, so FIO, SexModel
    /// and IsDetached are left out; FIO is rebuilt on initialization instead.
    /// </summary>
    [DebuggerDisplay("Id={Id}, FIO={FIO}, Birthdate={Birthdate}")]
    [DataContract]
    internal class SportsmanModel : NotifyModifiedModel, ISportsmanModel
    {
        /// <summary>
        /// Filled once by the static constructor; each instance's PropertyName getter returns these
        /// shared strings without evaluating an expression again.
        /// </summary>
        private static readonly string IdPropertyNameInternal;

        private static readonly string SexModelPropertyNameInternal;

        private static readonly string FIOPropertyNameInternal;

        /// <summary>
        /// Built once for the SportsmanModel type and shared by all instances; the explicit
        /// IDataTransferObject methods forward to it by field name.
        /// </summary>
        private static readonly IDataTransferObjectFactory _dtoFactory;

        private bool _isDetached;

        public SportsmanModel()
        {
            Init();
        }

        private void Init()
        {

        }

        ~SportsmanModel()
        {

        }

        /// <summary>
        /// Unlike the properties below, Id is a plain auto-property, so reading or writing it does
        /// not go through GetProperty or SetProperty.
        /// </summary>
        [DataMember]
        [DataField("id")]
        public long? Id
        {
            get;
            set;
        }        

        [DataField("extid")]
        [DataMember]
        public long? ExtId
        {
            // The lambda only identifies the property for the base store; invoking it would call
            // this getter again, so it serves as a name and not as a value.
            get { return GetProperty(() => ExtId); }
            set { SetProperty(() => ExtId, value); }
        }

        [DataMember]
        [DataField("surname")]
        public string Surname
        {
            get { return GetProperty(() => Surname); }
            set { SetProperty(() => Surname, value); }
        }

        [DataMember]
        [DataField("firstname")]
        public string Firstname
        {
            get { return GetProperty(() => Firstname); }
            set { SetProperty(() => Firstname, value); }
        }

        [DataField("lastname")]
        [DataMember]
        public string Lastname
        {
            get { return GetProperty(() => Lastname); }
            set { SetProperty(() => Lastname, value); }
        }

        [DataMember]
        [DataField("birthdate")]
        public DateTime? Birthdate
        {
            get { return GetProperty(() => Birthdate); }
            set { SetProperty(() => Birthdate, value); }
        }

        [DataField("sex_id")]
        [DataMember]
        public string Sex
        {
            get { return GetProperty(() => Sex); }
            set { SetProperty(() => Sex, value); }
        }

        [DataMember]
        [DataField("sportqualif")]
        public string SportQualif
        {
            get { return GetProperty(() => SportQualif); }
            set { SetProperty(() => SportQualif, value); }
        }

        [DataMember]
        [DataField("techqualif")]
        public string TechQualif
        {
            get { return GetProperty(() => TechQualif); }
            set { SetProperty(() => TechQualif, value); }
        }

        [DataMember]
        [DataField("country")]
        public string Country
        {
            get { return GetProperty(() => Country); }
            set { SetProperty(() => Country, value); }
        }

        [DataMember]
        [DataField("fedokrug")]
        public string FedOkrug
        {
            get { return GetProperty(() => FedOkrug); }
            set { SetProperty(() => FedOkrug, value); }
        }

        [DataField("region")]
        [DataMember]
        public string Region
        {
            get { return GetProperty(() => Region); }
            set { SetProperty(() => Region, value); }
        }

        [DataMember]
        [DataField("location")]
        public string Location
        {
            get { return GetProperty(() => Location); }
            set { SetProperty(() => Location, value); }
        }

        [DataField("club")]
        [DataMember]
        public string Club
        {
            get { return GetProperty(() => Club); }
            set { SetProperty(() => Club, value); }
        }

        [DataField("department")]
        [DataMember]
        public string Department
        {
            get { return GetProperty(() => Department); }
            set { SetProperty(() => Department, value); }
        }

        [DataMember]
        [DataField("trainer1")]
        public string Trainer1
        {
            get { return GetProperty(() => Trainer1); }
            set { SetProperty(() => Trainer1, value); }
        }

        [DataMember]
        [DataField("trainer2")]
        public string Trainer2
        {
            get { return GetProperty(() => Trainer2); }
            set { SetProperty(() => Trainer2, value); }
        }

        [DataField("trainer3")]
        [DataMember]
        public string Trainer3
        {
            get { return GetProperty(() => Trainer3); }
            set { SetProperty(() => Trainer3, value); }
        }

        [DataMember]
        [DataField("firsttrainer")]
        public string FirstTrainer
        {
            get { return GetProperty(() => FirstTrainer); }
            set { SetProperty(() => FirstTrainer, value); }
        }

        [DataField("verifystate")]
        [DataMember]
        public long? VerifyState
        {
            get { return GetProperty(() => VerifyState); }
            set { SetProperty(() => VerifyState, value); }
        }

        [DataField("note")]
        [DataMember]
        public string Note
        {
            get { return GetProperty(() => Note); }
            set { SetProperty(() => Note, value); }
        }

        [DataMember]
        [DataField("info")]
        public string Info
        {
            get { return GetProperty(() => Info); }
            set { SetProperty(() => Info, value); }
        }

        [DataMember]
        [DataField("is_active")]
        public bool IsActive
        {
            get { return GetProperty(() => IsActive); }
            set { SetProperty(() => IsActive, value); }
        }

        /// <summary>
        /// Neither serialized nor kept through SetProperty; BuildFIO sets it to Lastname, a space,
        /// then Firstname.
        /// </summary>
        public string FIO
        {
            get;
            set;
        }

        /// <summary>
        /// The setter is private, so only this class can change the flag, and Clone uses that to
        /// copy it to the new instance.
        /// </summary>
        public bool IsDetached
        {
            get
            {
                return (_isDetached);
            }
            
            private set
            {
                _isDetached = value;
            }
        }

        public ISexModel SexModel
        {
            get;
            set;
        }

        [DataMember]
        public Guid UID
        {
            get;
            set;
        }

        public string IdPropertyName
        {
            get { return (IdPropertyNameInternal); }
        }

        public string FIOPropertyName
        {
            get { return (FIOPropertyNameInternal); }
        }

        public string SexModelPropertyName
        {
            get { return (SexModelPropertyNameInternal); }
        }

        private void OnSexModelChanged(ISexModel oldSexModel)
        {
        }        

        /// <summary>
        /// FIO is rebuilt only while IsAttached is true; before attachment it stays as
        /// InternalInitialize built it.
        /// </summary>
        private void SportsmanModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (this.IsAttached) BuildFIO();
        }

        /// <summary>
        /// With Lastname "A" and Firstname "B", s is "A B"; a stored FIO of " a b " counts as the
        /// same, so nothing changes.
        /// </summary>
        private void BuildFIO()
        {
            string s = this.Lastname + " " + this.Firstname;
            // The check ignores case and surrounding spaces: with both names null, s is a single
            // space, which trims to the same empty string as a null FIO, so nothing is flagged.
            if (s.ToLower().Trim() != (this.FIO ?? string.Empty).ToLower().Trim())
            {
                this.FIO = s;
                // FIO bypasses SetProperty, so this call is what flags the rebuilt name as a
                // modification.
                this.SetIsModified();
            }                
        }

        public virtual void Detach()
        {
            this.beforeDetach();
        }                                        

        /// <summary>
        /// The base initialization runs first, then the handler is set up, and then FIO is built
        /// from the names already loaded; if it differs from the stored FIO, the model is flagged
        /// modified right here.
        /// </summary>
        protected override void InternalInitialize()
        {
            base.InternalInitialize();
            this.InitPropertyEventHandler();
            BuildFIO();
        }

        /// <summary>
        /// The flag ends as the OR of both sides: an unmodified instance given a modified model
        /// becomes modified, and two unmodified ones stay unmodified.
        /// </summary>
        void IAssignable<ISportsmanModel>.Assign(ISportsmanModel model)
        {
            this.AssignInternal(model);
            // An edited copy marks the sportsman to be written, as a team's Assign does.
            this.SetModified(this.IsModified || model.IsModified);
        }

        /// <summary>
        /// Forwards to the typed Clone, so both interfaces produce the same kind of copy.
        /// </summary>
        object System.ICloneable.Clone()
        {
            return (((ICloneable<ISportsmanModel>)this).Clone());
        }

        ISportsmanModel ICloneable<ISportsmanModel>.Clone()
        {
            // A new instance gets the values through AssignInternal, and then the attachment and
            // init flags are copied; IsInitComplete is set to true whatever the source holds.
            SportsmanModel newModel = new SportsmanModel();
            newModel.AssignInternal(this);
            // The flags are set after AssignInternal, so these are the values the copy ends with.
            newModel.IsAttached = this.IsAttached;
            newModel.IsInitSuccess = this.IsInitSuccess;
            newModel.IsInitComplete = true;
            newModel.IsDetached = this.IsDetached;
            return (newModel);
        }

        object IDataTransferObject.GetFieldValue(string fieldName)
        {
            return (_dtoFactory.GetFieldValue(this, fieldName));
        }

        void IDataTransferObject.SetFieldValue(string fieldName, object value)
        {
            // A null value returns before reaching the factory, so the property keeps its current
            // value.
            if (value == null) return;
            _dtoFactory.SetFieldValue(this, fieldName, value);
        }

        /// <summary>
        /// Runs once before the type is first used, filling the name fields and creating the shared
        /// factory.
        /// </summary>
        static SportsmanModel()
        {
            IdPropertyNameInternal = ExpressionUtils.GetPropertyName<TeamModel>(x => x.Id);
            SexModelPropertyNameInternal = ExpressionUtils.GetPropertyName<SportsmanModel>(x => x.SexModel);
            FIOPropertyNameInternal = ExpressionUtils.GetPropertyName<SportsmanModel>(x => x.FIO);
            _dtoFactory = new DataTransferObjectFactory(typeof(SportsmanModel));
        }
    }
}
