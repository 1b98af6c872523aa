/*
 * Holds a team attribute as a change-tracked model with the same detach, assign and field-access
 * pattern as the sportsman model. It declares no data properties of its own. Field reads and
 * writes go to one factory built for the type, and a null value is ignored on set. Assign copies
 * through AssignInternal and leaves the modified flag alone.
 */
using GaldeDex.Data;
using GaldeDex.Model;

namespace GaldeDex.DataObjects.Model
{
    public class TeamAttributeModel : NotifyModifiedModel, IAttributeModel<TeamAttributeModel>
    {
        private bool _isDetached;

        public TeamAttributeModel()
        {
        }

        ~TeamAttributeModel()
        {

        }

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

        private void TeamAttributeModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        public virtual void Detach()
        {
            this.beforeDetach();
        }

        void IAssignable<TeamAttributeModel>.Assign(TeamAttributeModel item)
        {
            this.AssignInternal(item);
        }

        protected override void InternalInitialize()
        {
            this.InitPropertyEventHandler();
        }

        object IDataTransferObject.GetFieldValue(string fieldName)
        {
            return (_dtoFactory.GetFieldValue(this, fieldName));
        }

        void IDataTransferObject.SetFieldValue(string fieldName, object value)
        {
            if (value == null) return;
            _dtoFactory.SetFieldValue(this, fieldName, value);
        }

        /// <summary>
        /// Initialized once for the type and shared by all instances.
        /// </summary>
        private static IDataTransferObjectFactory _dtoFactory = new DataTransferObjectFactory(typeof(TeamAttributeModel));
    }
}
