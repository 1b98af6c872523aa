/*
 * Holds a sportsman attribute record with its own id, a sportsman id and a flag marking it
 * detached, and builds on a base model that reports modifications. Detach is the only path that
 * raises the flag. One data transfer factory, built from this class's type, serves every instance.
 */
using System.Windows;
using System.ComponentModel;
using GaldeDex.Model;
using GaldeDex.Data;

namespace GaldeDex.DataObjects.Model
{
    public class SportsmanAttributeModel : NotifyModifiedModel, IAttributeModel<SportsmanAttributeModel>, IDataTransferObject, IDetachable, IAssignable<SportsmanAttributeModel>
    {
        #region variables of instanse

        /// <summary>
        /// Starts false and is written only through the private setter of IsDetached, so nothing
        /// outside the class can clear it once Detach has set it.
        /// </summary>
        private bool isDetached;

        #endregion variables of instanse

        #region Constructors


        public SportsmanAttributeModel()
        {
        }

        ~SportsmanAttributeModel()
        {
        }

        #endregion

        #region Properties

        public bool IsDetached
        {
            get
            {
                #region implementation
                return isDetached;
                #endregion
            }
            private set
            {
                #region implementation
                isDetached = value;
                #endregion
            }
        }

        /// <summary>
        /// The row ids an import gives the sportsman: his request and himself.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Both ids accept any long with no check, including zero or negative values.
        /// </summary>
        public long SportsmanId { get; set; }

        #endregion Properties

        #region Event Handlers

        /// <summary>
        /// Calls OnModified for every property change, whatever property the event names.
        /// </summary>
        private void SportsmanAttributeModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            #region implementation

            OnModified();

            #endregion
        }

        #endregion Event Handlers

        #region Methods

        #region IDetachable Members
        public virtual void Detach()
        {
            #region implementation
            // The flag is raised before beforeDetach runs, so code reached from that base hook
            // already reads IsDetached as true.
            IsDetached = true;
            // The base stops tracking; subscribers keep their own PropertyChanged handlers.
            beforeDetach();
            #endregion
        }
        #endregion

        void IAssignable<SportsmanAttributeModel>.Assign(SportsmanAttributeModel model)
        {
            #region implementation

            if (model == null)
                return;

            #endregion
        }

        #region IPersistenceHelper
        protected override void InternalInitialize()
        {
            #region implementation
            #endregion
        }

        #endregion

        #region IDataTransferObject
        /// <summary>
        /// Static, so it is created once when the type is first used and shared by all instances.
        /// </summary>
        private static IDataTransferObjectFactory _dtoFactory = new DataTransferObjectFactory(typeof(SportsmanAttributeModel));

        object IDataTransferObject.GetFieldValue(string fieldName)
        {
            #region implementation
            return null;
            #endregion
        }

        void IDataTransferObject.SetFieldValue(string fieldName, object value)
        {
            #region implementation
            #endregion
        }

        #endregion

        #endregion Methods

    }
}
