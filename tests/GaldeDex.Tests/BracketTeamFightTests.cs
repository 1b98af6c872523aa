using System.Collections.Generic;
using System.Linq;
using GaldeDex.Activities.FightTeam.ViewModel;
using GaldeDex.Activities.Generic.Model;
using GaldeDex.Activities.Generic.ViewModel;
using GaldeDex.Activities.Generic.ViewModel.Grid;
using GaldeDex.DataObjects.Model;
using Xunit;

namespace GaldeDex.Tests
{
    public class BracketTeamFightTests
    {
        static TeamModel<TeamAttributeModel, SportsmanAttributeModel> Team(long id)
        {
            return new TeamModel<TeamAttributeModel, SportsmanAttributeModel> { Id = id, Num = id.ToString(), Name = "Team " + id, IsTeam = true, IsActive = true };
        }

        /// <summary>
        /// A bracket of fights: each fight of the first round takes two teams, each later fight the
        /// winners of two fights of the round before.
        /// </summary>
        static List<IFightModel> Bracket(int teams)
        {
            var fights = new List<IFightModel>();
            var round = new List<IFightModel>();
            for (var i = 0; i < teams; i += 2)
                round.Add(new FightModel { Round = 1, Denominator = teams / 2, IsActive = true, TeamModelBlue = Team(i + 1), TeamModelRed = Team(i + 2) });
            fights.AddRange(round);
            for (var r = 2; round.Count > 1; r++)
            {
                round = Enumerable.Range(0, round.Count / 2).Select(i => (IFightModel)new FightModel { Round = r, Denominator = round.Count / 4 == 0 ? 1 : round.Count / 4, IsActive = true, FightModelBlue = round[2 * i], FightModelRed = round[2 * i + 1] }).ToList();
                fights.AddRange(round);
            }
            return fights;
        }

        [Fact]
        public void BracketOfEightTeamsPlacesEachFightByItsRound()
        {
            var fights = Bracket(8);
            var grid = new FightTeamGridViewModel { Fights = fights };

            var final = grid.FightViewModel;
            Assert.Equal(8, final.Count);
            Assert.Equal(new[] { 1, 2, 4 }, final.NodeArray.Select(l => l.Length));
            Assert.Equal(new[] { 1, 3, 5, 7 }, final.NodeArray[2].Select(n => n.YIndex));
            Assert.Equal(new[] { 2, 6 }, final.NodeArray[1].Select(n => n.YIndex));
            Assert.Equal(4, final.YIndex);
            Assert.All(final.NodeArray[2], n => Assert.Equal(1, n.Round));
            Assert.Equal(new[] { 1, 2, 3 }, final.NodeArray.Select(l => ((GridNode)l[0]).X).Reverse());
            Assert.True(final.NodeArray[1][0].IsBlue && final.NodeArray[1][0].IsLeft && final.NodeArray[1][1].IsRed && final.NodeArray[1][1].IsRight);
            Assert.False(grid.HasErrors);
        }
    
        [Fact]
        public void ByesLeaveTheirSlotsEmptyAndThirdPlaceSitsUnderTheFinal()
        {
            // Six teams: teams 1 and 2 enter the semi-finals directly, the others fight first.
            var first = new FightModel { Round = 1, Denominator = 4, IsActive = true, TeamModelBlue = Team(3), TeamModelRed = Team(4) };
            var second = new FightModel { Round = 1, Denominator = 4, IsActive = true, TeamModelBlue = Team(5), TeamModelRed = Team(6) };
            var semi1 = new FightModel { Round = 2, Denominator = 2, IsActive = true, TeamModelBlue = Team(1), FightModelRed = first };
            var semi2 = new FightModel { Round = 2, Denominator = 2, IsActive = true, TeamModelBlue = Team(2), FightModelRed = second };
            var final = new FightModel { Round = 3, Denominator = 1, IsActive = true, FightModelBlue = semi1, FightModelRed = semi2 };
            var third = new FightModel { Round = 3, Denominator = 1, IsActive = true, ThirdPlace = true };
            var grid = new FightTeamGridViewModel { Fights = new List<IFightModel> { third, first, semi1, second, final, semi2 } };

            Assert.Same(final, ((FightGridNode)grid.FightViewModel).Fight);
            Assert.Equal(6, grid.FightViewModel.Count);
            Assert.Equal(new[] { 3, 7 }, grid.FightViewModel.NodeArray[2].Select(n => n.YIndex));
            Assert.Equal(new[] { 1, 1 }, grid.FightViewModel.NodeArray[2].Select(n => ((GridNode)n).X));
            Assert.True(grid.ShowThirdPlace);
            var thirdNode = (GridNode)grid.ThirdPlaceViewModel;
            Assert.Equal(3, thirdNode.X);
            Assert.Equal(6, thirdNode.Y);
        }
    
        [Fact]
        public void EditedTeamIsWrittenBackOnApply()
        {
            var original = Team(1);
            var edited = ((GaldeDex.DataObjects.ICloneable<ITeamModel<TeamAttributeModel, SportsmanAttributeModel>>)original).Clone();
            edited.Name = "Renamed";
            var dialog = new EditTeamViewModel { Team = edited };
            ((DevExpress.Mvvm.ISupportParameter)dialog).Parameter = original;

            dialog.ApplyCommand.Execute(null);

            Assert.Equal("Renamed", original.Name);
            Assert.True(dialog.IsModified);
        }
    }
}
