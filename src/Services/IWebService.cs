/*
 * Contract for the online competition service: listing competitions, getting one competition's
 * data and uploading competition data or a grid file.
 */
using System.ComponentModel;
using GaldeDex.DataObjects.Json.Get;

namespace GaldeDex.Services
{
    public interface IWebService : INotifyPropertyChanged
    {
        bool CanNewCompetition { get; }

        /// <summary>
        /// Each received CompetitionObject goes to the onGet callback, and the int result comes
        /// back to the caller separately.
        /// </summary>
        int GetCompetitions(System.Action<CompetitionObject> onGet);

        int GetData(long id, System.Action<CompetitionObject> onGet);

        /// <summary>
        /// The nullable long result lets the caller tell an id from no result at all.
        /// </summary>
        long? PutData(DataObjects.Json.Put.CompetitionObject comp);

        long? PutGrid(string filePath, long? comp_id, long? discipline_id);
    }
}
