/*
 * Lists competition levels; ICompetitionDocumentContent.CompetitionLevel holds one of them. Each
 * value has a fixed Description text and a ResDescription naming its resource key. Values number
 * from zero in declaration order, International 0 to Club 3, so reordering changes their numbers.
 */
using System.ComponentModel;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Properties;

namespace GaldeDex.DataObjects
{
    public enum CompetitionType
    {
        [Description("Международные: Страна - Команда")]
        [ResDescription(nameof(Resources.CompetitionType_International))]
        International,
        [ResDescription(nameof(Resources.CompetitionType_Nationwide))]
        [Description("Всероссийские: Регион - Клуб")]
        Nationwide,
        [Description("Региональные: Город - Клуб")]
        [ResDescription(nameof(Resources.CompetitionType_Regional))]
        Regional,
        [ResDescription(nameof(Resources.CompetitionType_Club))]
        [Description("Клубные: Основной тренер")]
        Club
    }
}
