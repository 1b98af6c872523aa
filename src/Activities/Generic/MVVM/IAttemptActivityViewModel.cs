/*
 * Declares the one team-editing call of an attempt activity: the team to edit, the original by
 * reference, a read-only flag and an optional callback.
 */
using System;
using GaldeDex.DataObjects.Model;

namespace GaldeDex.Activities.Generic.MVVM
{
    /// <summary>
    /// Activity that edits teams and their attempts.
    /// </summary>
    public interface IAttemptActivityViewModel : IActivityDocumentContent
    {
        bool EditTeam(ITeamModel<TeamAttributeModel, SportsmanAttributeModel> team, ref ITeamModel<TeamAttributeModel, SportsmanAttributeModel> original, bool readOnly, Action<ITeamModel<TeamAttributeModel, SportsmanAttributeModel>> beginAssign = null);
    }
}
