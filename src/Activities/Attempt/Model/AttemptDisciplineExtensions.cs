using System;
using System.Collections.Generic;
using System.Linq;
using GaldeDex.DataObjects.Model;

namespace GaldeDex.Activities.Attempt.Model
{
    /// <summary>
    /// Kind of a discipline on the attempts screen: entered by teams, by single sportsmen, or by
    /// weight category.
    /// </summary>
    public enum eSportDisciplineType
    {
        Team,
        Normal,
        Weight
    }

    /// <summary>
    /// The names the attempts screen reads, pointed at what the program's models hold: a
    /// discipline has one age group and a range of values, an entry has one discipline.
    /// </summary>
    internal static class AttemptDisciplineExtensions
    {
        extension(IDisciplineModel discipline)
        {
            /// <summary>
            /// Team when team entrants are entered in it, Weight when it has a range of values.
            /// </summary>
            public eSportDisciplineType SportDisciplineType
            {
                get
                {
                    if (discipline.Teams != null && discipline.Teams.Any(t => t.IsTeam))
                        return eSportDisciplineType.Team;
                    return discipline.ValueFrom.HasValue || discipline.ValueTo.HasValue ? eSportDisciplineType.Weight : eSportDisciplineType.Normal;
                }
            }

            /// <summary>
            /// The discipline's age group, as a list. An entry's age is its discipline's, so
            /// merging the entries' ages into it adds none.
            /// </summary>
            public ICollection<IAgeModel> AgeModels
            {
                get { return discipline.AgeModel == null ? new List<IAgeModel>() : new List<IAgeModel> { discipline.AgeModel }; }
            }
        }

        extension(ITeamDisciplineModel teamDiscipline)
        {
            public IEnumerable<IDisciplineModel> SportDisciplines
            {
                get { return teamDiscipline.Discipline == null ? null : new[] { teamDiscipline.Discipline }; }
            }

            public IAgeModel AgeCategory
            {
                get { return teamDiscipline.Discipline == null ? null : teamDiscipline.Discipline.AgeModel; }
            }
        }

        extension(IAgeModel age)
        {
            public string Abbreviation
            {
                get { return age.Title; }
            }
        }

        /// <summary>
        /// Adds the item unless an equal one is listed.
        /// </summary>
        public static void Merge<T>(this ICollection<T> items, T item, Func<T, T, bool> equals)
        {
            if (!items.Any(i => equals(i, item)))
                items.Add(item);
        }
    }
}
