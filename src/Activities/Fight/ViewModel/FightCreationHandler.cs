using System.Collections.Generic;
using System.Linq;
using GaldeDex.Activities.Generic.ViewModel;
using GaldeDex.DataObjects.Logic;
using GaldeDex.DataObjects.Model;

namespace GaldeDex.Activities.Fight.ViewModel
{
    /// <summary>
    /// Makes the fights of the fights page: the single-elimination bracket of each discipline.
    /// </summary>
    static class FightCreationHandler
    {
        #region Methods

        /// <summary>
        /// Each discipline of the activity that has entries and no fights gets its bracket by lot;
        /// a discipline with an entry without a lot is drawn first, as the attempt draw draws. The
        /// first round pairs the entrants by lot and gives the last ones a bye, a fight of one team
        /// that processing decides; every later fight follows the two before it (Denominator 1 the
        /// final, 2 the semifinals, ...), and the semifinals' losers meet in a third-place fight
        /// when the activity has one. The fights are numbered on from the activity's and go into
        /// its fights, which its save writes.
        /// </summary>
        /// <param name="viewModel">The fight activity.</param>
        /// <returns><c>true</c> when fights were made.</returns>
        public static bool CreateFightsFromBrackets(FightActivityViewModelBase<TeamAttributeModel, SportsmanAttributeModel> viewModel)
        {
            var allTeamDisciplines = viewModel.Teams.SelectMany(t => t.TeamDisciplines).ToArray();
            var fights = new List<IFightModel>();

            foreach (var discipline in viewModel.SportDisciplineItems.Where(d => !viewModel.Fights.Any(f => f.Discipline == d)))
            {
                var teamDisciplines = allTeamDisciplines.Where(td => td.Discipline == discipline).ToArray();
                if (teamDisciplines.Any(td => td.Lot == null))
                    LotService.Sort(allTeamDisciplines, teamDisciplines);

                var teams = teamDisciplines.Where(td => td.Lot != null).OrderBy(td => td.Lot).Select(td => td.TeamModel).ToList();
                if (teams.Count == 0)
                    continue;

                // The bracket has the next power of two places: with 5 teams 8, so the first round
                // has 4 fights, the fight of lots 1 and 2 and the byes of lots 3, 4 and 5.
                var places = 2;
                while (places < teams.Count)
                    places *= 2;
                var denominator = places / 2;
                var pairs = teams.Count - denominator;
                var round = Enumerable.Range(0, denominator).Select(i => i < pairs
                    ? CreateFight(viewModel, discipline, 1, denominator, i, teams[2 * i], teams[2 * i + 1], null, null)
                    : CreateFight(viewModel, discipline, 1, denominator, i, teams[pairs + i], null, null, null)).ToList();
                fights.AddRange(round);

                while (round.Count > 1)
                {
                    var next = Enumerable.Range(0, round.Count / 2).Select(i => CreateFight(viewModel, discipline, round[0].Round + 1, round.Count / 2, i, null, null, round[2 * i], round[2 * i + 1])).ToList();
                    // With three teams the semifinal of the bye has no loser: the other one's loser
                    // is third without a fight.
                    if (next.Count == 1 && viewModel.ThirdPlace && teams.Count > 3)
                    {
                        var thirdPlace = CreateFight(viewModel, discipline, next[0].Round, 1, 0, null, null, round[0], round[1]);
                        thirdPlace.ThirdPlace = true;
                        fights.Add(thirdPlace);
                    }
                    fights.AddRange(next);
                    round = next;
                }
            }

            // Numbered on from the highest number present, which a removal leaves above the count.
            var num = viewModel.Fights.Select(f => int.TryParse(f.Num, out var n) ? n : 0).DefaultIfEmpty().Max();
            foreach (var fight in fights)
            {
                fight.Num = fight.NumInternal = (++num).ToString();
                viewModel.Fights.Add(fight);
            }
            viewModel.RefreshDisciplineItems();

            return fights.Count > 0;
        }

        /// <summary>
        /// A fight of the discipline, the <paramref name="index"/>th of its round, between the teams
        /// or the winners of the fights given; it has no day or court yet.
        /// </summary>
        private static IFightModel CreateFight(FightActivityViewModelBase<TeamAttributeModel, SportsmanAttributeModel> viewModel, IDisciplineModel discipline,
            int round, int denominator, int index, ITeamModel blue, ITeamModel red, IFightModel fightBlue, IFightModel fightRed)
        {
            var fight = new FightModel
            {
                ActivityId = viewModel.Activity.Id,
                DisciplineId = discipline.Id,
                Discipline = discipline,
                Round = round,
                Denominator = denominator,
                NumRound = index + 1,
                TeamModelBlue = blue,
                TeamModelRed = red,
                FightModelBlue = fightBlue,
                FightModelRed = fightRed,
                IsActive = true,
                ParentViewModel = viewModel
            };
            fight.Initialize();
            return fight;
        }

        #endregion
    }
}
