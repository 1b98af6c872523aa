/*
 * Bit flags for a bracket node's place. FightGridNode combines Hi or Lo with a Left or Right bit,
 * and DirectionMask picks those two bits out.
 */
using System;
using GaldeDex.DataObjects.Model;
using System.Windows;
using GaldeDex.Activities.Generic.ViewModel;
using GaldeDex.Activities.Generic.Model;

namespace GaldeDex.Activities.Generic.Model
{
    [Flags]
    enum GridNodeType
    {
        /// <summary>
        /// Zero, so HasFlag(Root) is true for any value.
        /// </summary>
        Root = 0,
        Hi = 1,
        Lo = 2,
        Left = 4,
        Right = 8,
        Parent = 16,
        LastChild = 32,
        Player = 64,
        Blank = 128,
        DirectionMask = Left | Right
    };
}
