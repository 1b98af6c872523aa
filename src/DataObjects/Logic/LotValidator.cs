using System.Collections.Generic;
using System.Linq;
using GaldeDex.DataObjects.Model;
using GaldeDex.Properties;

namespace GaldeDex.DataObjects.Logic
{
    /// <summary>
    /// The check of the draw: the lots of a discipline's active teams must be 1..n, each once.
    /// </summary>
    internal static class LotValidator
    {
        /// <summary>
        /// Returns the error of the discipline's draw, or null when it is right; the discipline's
        /// Error flag is set to 100 on an error and to 0 otherwise.
        /// </summary>
        internal static string Validate(IEnumerable<ITeamDisciplineModel> teamDisciplines, IDisciplineModel discipline)
        {
            var lots = teamDisciplines
                .Where(td => td.DisciplineId == discipline.Id && (td.TeamModel == null || td.TeamModel.IsActive))
                .Select(td => td.Lot).ToList();
            var errors = new List<string>();
            var missing = lots.Count(l => l == null || l < 1 || l > lots.Count);
            if (missing > 0)
                errors.Add($"{Resources.Lot} - {Resources.NotSpecified}: {missing}");
            var repeated = lots.Where(l => l != null).GroupBy(l => l).Where(g => g.Count() > 1).Select(g => g.Key).ToList();
            if (repeated.Count > 0)
                errors.Add($"{Resources.Lot}: {string.Join(", ", repeated)}");

            discipline.Error = errors.Count > 0 ? 100 : 0;
            return errors.Count > 0 ? $"{discipline.Title}: {string.Join("; ", errors)}" : null;
        }
    }
}
