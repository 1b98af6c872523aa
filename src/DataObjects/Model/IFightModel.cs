/*
 * Contract for a fight between a blue side and a red side. Each side is kept both as ids
 * (TeamBlue, FightBlue) and as model references (TeamModelBlue, FightModelBlue). The result is
 * kept the same way, as WinnerTeam with WinnerTeamModel and WinReasonId with WinReasonModel. That
 * gives two forms of every link, the ids for data transfer and the references for runtime use.
 * Scores are nullable, so a fight can exist before any score is entered.
 */
using System;
using System.ComponentModel;
using GaldeDex.Data;
using GaldeDex.Model;

namespace GaldeDex.DataObjects.Model
{
    public interface IFightModel : INotifyPropertyChanged, IDataTransferObject, IDataRuntimeObject,
        INotifyModified, ICloneable<IFightModel>, IAssignable<IFightModel>, IDetachable
    {
        long? ExtId { get; set; }
        long? ActivityId { get; set; }
        long? DisciplineId { get; set; }
        long? TeamBlue { get; set; }
        long? TeamRed { get; set; }
        long? FightBlue { get; set; }
        long? FightRed { get; set; }
        /// <summary>
        /// WinnerTeam, the id, and WinnerTeamModel, the reference, describe the same winner and
        /// should agree.
        /// </summary>
        long? WinnerTeam { get; set; }
        int? ScoreBlue { get; set; }
        int? ScoreRed { get; set; }
        bool AbsenceBlue { get; set; }
        bool AbsenceRed { get; set; }
        /// <summary>
        /// The win reason is held three ways: as free text, as an id and as an IWinReasonModel.
        /// </summary>
        string WinReason { get; set; }
        long? WinReasonId { get; set; }
        int Day { get; set; }
        int Court { get; set; }
        int Round { get; set; }
        int TotalRounds { get; set; }
        int Denominator { get; set; }
        int NumRound { get; set; }
        string Num { get; set; }
        string NumInternal { get; set; }
        /// <summary>
        /// ThirdPlace marks this fight, while IDisciplineModel.HasThirdPlace tells whether the
        /// discipline has such a fight at all.
        /// </summary>
        bool ThirdPlace { get; set; }
        bool IsDone { get; set; }
        bool IsActive { get; set; }
        /// <summary>
        /// NameBlue, NameRed, BlueWon and RedWon have only getters, so implementations derive them
        /// from the other members.
        /// </summary>
        string NameBlue { get; }
        string NameRed { get; }
        bool BlueWon { get; }
        bool RedWon { get; }
        IDisciplineModel Discipline { get; set; }
        IFightModel FightModelBlue { get; set; }
        IFightModel FightModelRed { get; set; }
        ITeamModel TeamModelBlue { get; set; }
        ITeamModel TeamModelRed { get; set; }
        ITeamModel WinnerTeamModel { get; set; }
        IWinReasonModel WinReasonModel { get; set; }
        bool SuppressProcessing { get; set; }

        #region Property names

        string NumPropertyName { get; }
        string NumInternalPropertyName { get; }
        string ScoreBluePropertyName { get; }
        string ScoreRedPropertyName { get; }
        string WinReasonIdPropertyName { get; }
        string FightModelBluePropertyName { get; }
        string FightModelRedPropertyName { get; }
        string TeamModelBluePropertyName { get; }
        string TeamModelRedPropertyName { get; }
        string WinnerTeamModelPropertyName { get; }

        #endregion

        void Refresh();

        /// <summary>
        /// Returns an ITeamModel rather than an id, so the caller gets the model reference
        /// directly.
        /// </summary>
        ITeamModel ResolveLoserTeam();
    }
}
