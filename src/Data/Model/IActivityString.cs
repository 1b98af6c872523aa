using GaldeDex.Properties;

namespace GaldeDex.Data.Model
{
    /// <summary>
    /// Parsed activity string together with the activity entry it matched.
    /// </summary>
    public interface IActivityString
    {
        IActivityItem ActivityItem { get; }
        /// <summary>
        /// The activity model that holds this string.
        /// </summary>
        GaldeDex.DataObjects.Model.IActivityModel Activity { get; set; }
        ulong ID { get; }
        bool IsKnownActivityString { get; }
        bool IsTeam { get; }
        string Value { get; }
    }
}
