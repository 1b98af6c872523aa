/*
 * Contract for one sportsman's personal, sporting and affiliation data. It carries change and
 * modification notice, cloning, assignment and detaching. The generic form adds attributes of type
 * SPATTR.
 */
using System;
using System.ComponentModel;
using GaldeDex.Data;
using GaldeDex.Model;

namespace GaldeDex.DataObjects.Model
{
    public interface ISportsmanModel : INotifyPropertyChanged, IDataTransferObject, IDataRuntimeObject,
        INotifyModified, ICloneable<ISportsmanModel>, IAssignable<ISportsmanModel>, IDetachable
    {
        long? ExtId { get; set; }
        string Surname { get; set; }
        string Firstname { get; set; }
        string Lastname { get; set; }
        /// <summary>
        /// Birthdate is nullable, so a record may have no date of birth.
        /// </summary>
        DateTime? Birthdate { get; set; }
        /// <summary>
        /// Sex is kept both as a plain string and as SexModel. Implementations need to keep the two
        /// consistent.
        /// </summary>
        string Sex { get; set; }
        string SportQualif { get; set; }
        string TechQualif { get; set; }
        string Country { get; set; }
        string FedOkrug { get; set; }
        string Region { get; set; }
        string Location { get; set; }
        string Club { get; set; }
        string Department { get; set; }
        string Trainer1 { get; set; }
        string Trainer2 { get; set; }
        string Trainer3 { get; set; }
        string FirstTrainer { get; set; }
        long? VerifyState { get; set; }
        string Note { get; set; }
        string Info { get; set; }
        bool IsActive { get; set; }
        /// <summary>
        /// FIO is settable on its own, apart from Surname, Firstname and Lastname.
        /// </summary>
        string FIO { get; set; }
        ISexModel SexModel { get; set; }

        #region Property names

        string SexModelPropertyName { get; }
        string FIOPropertyName { get; }

        #endregion
    }

    /// <summary>
    /// SPATTR must be a class with a parameterless constructor, so implementations can create
    /// attribute objects with new SPATTR(). This form also adds cloning and assignment typed to
    /// itself.
    /// </summary>
    public interface ISportsmanModel<SPATTR> : ISportsmanModel,
        IAttributeOwner<SPATTR>, ICloneable<ISportsmanModel<SPATTR>>, IAssignable<ISportsmanModel<SPATTR>>
        where SPATTR : class, IAttributeModel<SPATTR>, new() 
    {
        #region Property names

        string AttributesPropertyName { get; }

        #endregion
    }
}
