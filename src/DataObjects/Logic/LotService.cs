using System;
using System.Collections.Generic;
using System.Linq;
using GaldeDex.DataObjects.Model;

namespace GaldeDex.DataObjects.Logic
{
    /// <summary>
    /// The draw: every active team of a discipline gets a lot, the numbers 1..n in random order.
    /// </summary>
    internal static class LotService
    {
        private static readonly Random _random = new Random();

        /// <summary>
        /// Draws the disciplines of <paramref name="teamDisciplines"/>; an inactive team loses its
        /// lot. The same entries of <paramref name="allTeamDisciplines"/> (same team and discipline)
        /// take the drawn lots too, so the activity's list stays in step with the drawn one.
        /// </summary>
        internal static void Sort(ITeamDisciplineModel[] allTeamDisciplines, ITeamDisciplineModel[] teamDisciplines)
        {
            foreach (var discipline in teamDisciplines.GroupBy(td => td.DisciplineId))
            {
                var active = discipline.Where(td => td.TeamModel == null || td.TeamModel.IsActive).ToList();
                var lots = Enumerable.Range(1, active.Count).OrderBy(i => _random.Next()).ToList();
                foreach (var td in discipline)
                {
                    var index = active.IndexOf(td);
                    td.Lot = index < 0 ? default(int?) : lots[index];
                    foreach (var same in allTeamDisciplines.Where(a => a != td && a.TeamId == td.TeamId && a.DisciplineId == td.DisciplineId))
                        same.Lot = td.Lot;
                }
            }
        }
    }
}
