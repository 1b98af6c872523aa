using System;
using GaldeDex.Data.Model;
using System.Windows;
using GaldeDex.Model;

namespace GaldeDex.Activities.Generic.ViewModel
{
    /// <summary>
    /// Bit flags, for example Red | Left = 6; Root is zero, so test it with equality, not HasFlag.
    /// </summary>
    [Flags]
    public enum FightGridNodeType
    {
        Root = 0,
        Blue = 1,
        Red = 2,
        Left = 4,
        Right = 8,
        /// <summary>
        /// Use NodeType &amp; DirectionMask to get only Left or Right.
        /// </summary>
        DirectionMask = Left | Right
    };

    /// <summary>
    /// Node of the fight bracket tree; Blue and Red are the two child nodes that feed this fight.
    /// </summary>
    public interface IFightViewModel
    {
        IFightViewModel Blue { get; set; }
        int Count { get; }
        int Denominator { get; }
        int Index { get; }
        bool IsBlue { get; }
        bool IsInverted { get; }
        bool IsLeft { get; }
        bool IsRed { get; }
        bool IsRight { get; }
        int Level { get; }
        /// <summary>
        /// Nodes grouped as a jagged array, one inner array per level.
        /// </summary>
        IFightViewModel[][] NodeArray { get; }
        FightGridNodeType NodeType { get; }
        IFightViewModel ParentViewModel { get; }
        IFightViewModel Red { get; set; }
        int Round { get; }
        int YIndex { get; }

        string GetColor();
        string GetColorPrefix();
    }
}
