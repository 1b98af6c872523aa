/*
 * Builds a readable label for an activity string, such as "Sport. Команды. Discipline", or "Не
 * указано" when no activity was resolved.
 */
using System;


namespace GaldeDex.Data.Model
{
    internal static class ActivityStringExtensions
    {
        internal static string GetDescription(this ActivityString activityString, bool includeSport)
        {
            // The cast to object avoids the overloaded == operator, so this null test never calls
            // Equals.
            if ((object)activityString == null)
                throw new ArgumentNullException("activityString");
            return activityString.ActivityItem != null
                ? (includeSport ? activityString.Sport.Name + ". " : "")
                    + (activityString.IsTeam ? "Команды. " : "") + activityString.ActivityItem.DisciplineTitle
                : "Не указано";
        }
    }
}
