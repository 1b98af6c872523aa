/*
 * Extends the win-reason provider with three steps that take a fight, two of them also taking its
 * winning team. They serve to fill in a result automatically and to choose the colour order.
 */
namespace GaldeDex.DataObjects.Model
{
    public interface IFightWinReasonModelProvider : IWinReasonModelProvider
    {
        bool GetInvertColors();
        
        bool ProcessAuto(IFightModel fightModel, ITeamModel winner);

        void SetScoresAuto(IFightModel fightModel, ITeamModel winner);
    }
}
