/*
 * Declares a team's rank in a discipline: a place range from PlaceFrom to PlaceTo, a Place string,
 * points and a win count; it is detachable.
 */
using GaldeDex.DataObjects.Model;
using GaldeDex.Model;

namespace GaldeDex.Activities.Generic.Model
{
    public interface IRankModel : IDetachable
    {
        int Num { get; set; }
        IDisciplineModel Discipline { get; set; }
        string Place { get; }
        int PlaceFrom { get; set; }
        int PlaceTo { get; set; }
        int Points { get; set; }
        ITeamModel TeamModel { get; }
        int WinCount { get; set; }
    }
}
