using GaldeDex.DataObjects.Model;
using GaldeDex.Model;

namespace GaldeDex.Activities.Generic.Model
{
    /// <summary>
    /// A team's place and points in a discipline.
    /// </summary>
    internal class RankModel : NotifyModifiedModel, IRankModel
    {
        public int Num { get; set; }
        public IDisciplineModel Discipline { get; set; }
        public int PlaceFrom { get; set; }
        public int PlaceTo { get; set; }
        public int Points { get; set; }
        public ITeamModel TeamModel { get; set; }
        public int WinCount { get; set; }
        public bool IsDetached { get; private set; }

        /// <summary>
        /// "3" for a single place, "5-8" for a shared one.
        /// </summary>
        public string Place
        {
            get { return PlaceFrom == PlaceTo ? PlaceFrom.ToString() : PlaceFrom + "-" + PlaceTo; }
        }

        public void Detach()
        {
            IsDetached = true;
        }
    }
}
