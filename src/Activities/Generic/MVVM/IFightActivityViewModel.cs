using System;
using GaldeDex.DataObjects.Model;
using DevExpress.Mvvm;

namespace GaldeDex.Activities.Generic.MVVM
{
    /// <summary>
    /// Activity that edits fights and teams.
    /// </summary>
    public interface IFightActivityViewModel : IActivityDocumentContent
    {
        /// <summary>
        /// The original team is passed by reference so the method can replace it; beginAssign, if
        /// given, runs before values are copied.
        /// The sportsman, if given, is the team's sportsman that the dialog shows.
        /// </summary>
        bool EditTeam(ITeamModel<TeamAttributeModel, SportsmanAttributeModel> team, ref ITeamModel<TeamAttributeModel, SportsmanAttributeModel> original, bool readOnly, Action<ITeamModel<TeamAttributeModel, SportsmanAttributeModel>> beginAssign = null, ISportsmanModel<SportsmanAttributeModel> sportsman = null);
        void EditFight(IFightModel fight, IFightModel original);
    }
}
