/*
 * Team contracts in three layers. The base ITeamModel has the team's own fields. The one-parameter
 * form adds team attributes. The two-parameter form also joins the sportsman and team-discipline
 * collections.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using GaldeDex.Data;
using GaldeDex.Model;

namespace GaldeDex.DataObjects.Model
{
    public interface ITeamModel : INotifyPropertyChanged, IDataTransferObject, IDataRuntimeObject,
        INotifyModified, ICloneable<ITeamModel>, IAssignable<ITeamModel>, IDetachable
    {
        long? ExtId { get; set; }     
        string Num { get; set; }   
        string Name { get; set; }
        bool IsTeam { get; set; }
        bool IsActive { get; set; }

        #region Property names

        string NamePropertyName { get; }
        string NumPropertyName { get; }

        #endregion
    }

    /// <summary>
    /// TEAMATTR must be a class with a parameterless constructor, so implementations can create
    /// attribute objects with new TEAMATTR().
    /// </summary>
    public interface ITeamModel<TEAMATTR> : ITeamModel,
        IAttributeOwner<TEAMATTR>, ICloneable<ITeamModel<TEAMATTR>>, IAssignable<ITeamModel<TEAMATTR>>
        where TEAMATTR : class, IAttributeModel<TEAMATTR>, new() 
    {
        #region Property names

        string AttributesPropertyName { get; }

        #endregion
    }

    /// <summary>
    /// ITeamModel is reached here along three paths: ITeamModel&lt;TEAMATTR&gt;,
    /// ISportsmanCollection and ITeamDisciplineCollection. C# interfaces allow this, and one
    /// implementation of each member serves all three paths.
    /// </summary>
    public interface ITeamModel<TEAMATTR, SPATTR> : ITeamModel<TEAMATTR>, 
        ICloneable<ITeamModel<TEAMATTR, SPATTR>>, IAssignable<ITeamModel<TEAMATTR, SPATTR>>,
        ISportsmanCollection,
        ITeamDisciplineCollection
        where SPATTR : class, IAttributeModel<SPATTR>, new()
        where TEAMATTR : class, IAttributeModel<TEAMATTR>, new()
    {        
        /// <summary>
        /// Hides ISportsmanCollection.Sportsmans with the typed ObservableCollection. Since
        /// IEnumerable&lt;T&gt; is covariant, one collection object can also be returned for the
        /// base IEnumerable&lt;ISportsmanModel&gt;.
        /// </summary>
        new ObservableCollection<ISportsmanModel<SPATTR>> Sportsmans { get; }

        #region Property names

        string TeamDisciplinesPropertyName { get; }

        #endregion
    }
}
