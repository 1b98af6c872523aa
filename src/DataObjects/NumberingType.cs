/*
 * Lists numbering modes, each with a fixed Description and a ResDescription resource key;
 * Sequential is zero and thus the default.
 */
using System.ComponentModel;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Properties;

namespace GaldeDex.DataObjects
{
    public enum NumberingType
    {
        [Description("Сквозная")]
        [ResDescription(nameof(Resources.NumberingType_Sequential))]
        Sequential,
        [ResDescription(nameof(Resources.NumberingType_CourtNumber))]
        [Description("По номеру площадки")]
        CourtNumber,
        [Description("Ручная")]
        [ResDescription(nameof(Resources.NumberingType_Manual))]
        Manual
    }
}
