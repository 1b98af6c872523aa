using System;
using System.Linq;

namespace GaldeDex.DataObjects.Model
{
	/// <summary>
	/// Helpers that decide the result of a fight that needs no bout: a team with no opponent
	/// goes on.
	/// </summary>
	internal static class FightModelExtensions
	{
		internal static bool CanBeProcessed(this IFightModel fightModel)
		{
			// True only when both side scores are set, zero included, and differ; any null model or
			// null score gives false.
			return fightModel?.ScoreRed >= 0 && fightModel?.ScoreBlue >= 0 && fightModel?.ScoreRed != fightModel?.ScoreBlue;
		}

		internal static bool CanProcess(this IFightModel fightModel)
		{
			// Needs a non-null model with no winner yet and a team on exactly one side, while the
			// other side has neither a team nor an earlier fight to give it one: a bye.
			var canProcess = fightModel != null
				&& fightModel.WinnerTeamModel == null
				&&
				(
					(fightModel.TeamModelRed != null && fightModel.TeamModelBlue == null && fightModel.FightModelBlue == null)
					||
					(fightModel.TeamModelBlue != null && fightModel.TeamModelRed == null && fightModel.FightModelRed == null)
				);

			return canProcess;
		}

		internal static bool IsBlueWon(this IFightModel fightModel)
		{
			return fightModel?.WinnerTeamModel != null && Object.ReferenceEquals(fightModel.WinnerTeamModel, fightModel.TeamModelBlue);
		}

		internal static bool IsRedWon(this IFightModel fightModel)
		{
			return fightModel?.WinnerTeamModel != null && Object.ReferenceEquals(fightModel.WinnerTeamModel, fightModel.TeamModelRed);
		}

		internal static bool IsWon(this IFightModel fightModel, ITeamModel team)
		{
			return Object.ReferenceEquals(fightModel?.WinnerTeamModel, team);
		}

		internal static bool Process(this IFightModel fightModel, IFightWinReasonModelProvider parentViewModel)
		{
			var result = false;

			// When the fight cannot be processed nothing is changed and false is returned.
			if (fightModel.CanProcess())
			{
				// The team that stands alone wins with the default win reason and scores set
				// automatically.
				ITeamModel winner = fightModel.TeamModelRed ?? fightModel.TeamModelBlue;

				result = parentViewModel.ProcessAuto(fightModel, winner);
			}

			return result;
		}
	}
}
