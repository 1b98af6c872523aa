using System;

namespace GaldeDex.Activities.Generic.ViewModel.Grid
{
    /// <summary>
    /// Role of a shape inside its group (a fight's round box and its labels), combined with OR.
    /// </summary>
    [Flags]
    public enum ShapeGroupFlags
    {
        None = 0,
        IsTeam1 = 1 << 0,
        IsFinal = 1 << 1,
        IsThirdPlace = 1 << 2,
        IsInfoLabel = 1 << 3
    };
}
