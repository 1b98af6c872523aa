/*
 * Holds the data for one command item: a number, a title and three point counts, exposed through
 * ICommandItemModel. Each property is a plain auto-property, so setting it only stores the value
 * and sends no change notice through NotifyModifiedModel.
 */
#region Using Directives

using System;

using GaldeDex.Model;

#endregion


namespace GaldeDex.Activities.Generic.Model
{
    using GaldeDex.DataObjects.Model;

    #region CommandItemModel

    /// <summary>
    /// Model for displaying Command item
    /// </summary>
    internal class CommandItemModel : NotifyModifiedModel, ICommandItemModel
    {
        #region Constructor

        public CommandItemModel()
        {
            Init();
        }

        private void Init()
        {
        }

        #endregion


        #region ICommandItemModel Members

        public Int32 Num
        {
            get; set;
        }

        public String Title
        {
            get; set;
        }

        /// <summary>
        /// Stored on its own; nothing here adds PointsF and PointsM into this total.
        /// </summary>
        public Int32 PointsAll
        {
            get; set;
        }

        public Int32 PointsF
        {
            get; set;
        }

        public Int32 PointsM
        {
            get; set;
        }

        #endregion


        #region Overridable Methods

        protected override void InternalInitialize()
        {
        }

        #endregion

    }

    #endregion
}
