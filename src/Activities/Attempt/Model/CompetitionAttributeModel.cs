/*
 * CompetitionAttributeModel holds how many attempts each team makes, as a change-notifying
 * property read and written through GetProperty and SetProperty, with OnModified passed to each
 * set. Reads and writes of fields by name go through one factory built for this type, Assign
 * copies from another instance, and Detach runs beforeDetach before marking the model detached.
 */
using GaldeDex.Data;
using GaldeDex.DataObjects.Model;
using GaldeDex.Model;

namespace GaldeDex.Activities.Attempt.Model
{
    public sealed partial class CompetitionAttributeModel :
        NotifyModifiedModel,
        IAttributeModel<CompetitionAttributeModel>
    {
        /// <summary>
        /// The property name is taken from the expression once, when the type is first used, and
        /// every instance returns it through AttemptCountPropertyName.
        /// </summary>
        private static readonly string AttemptCountPropertyNameInternal = ExpressionUtils.GetPropertyName<CompetitionAttributeModel>(m => m.AttemptCount);

        /// <summary>
        /// Static, so all instances share this one factory and pass themselves to it on each field
        /// read or write.
        /// </summary>
        private static IDataTransferObjectFactory _dtoFactory = new DataTransferObjectFactory(typeof(CompetitionAttributeModel));

        /// <summary>
        /// Default constructor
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

        /// <summary>
        /// Number of attempts each team makes in a discipline.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [DataField("attempt_count")]
        public int AttemptCount
        {
            get { return GetProperty(() => AttemptCount); }
            set { SetProperty(() => AttemptCount, value, OnModified); }
        }

        public string AttemptCountPropertyName => AttemptCountPropertyNameInternal;

        public bool IsDetached { get; private set; }

        public void Detach()
        {
            // beforeDetach runs while IsDetached is still false.
            beforeDetach();
            IsDetached = true;
        }

        void IAssignable<CompetitionAttributeModel>.Assign(CompetitionAttributeModel item)
        {
            AssignInternal(item);
        }

        protected override void InternalInitialize()
        {
            InitPropertyEventHandler();
        }

        object IDataTransferObject.GetFieldValue(string fieldName)
        {
            return _dtoFactory.GetFieldValue(this, fieldName);
        }

        void IDataTransferObject.SetFieldValue(string fieldName, object value)
        {
            _dtoFactory.SetFieldValue(this, fieldName, value);
        }
    }
}
