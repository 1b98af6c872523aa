using System;
using System.Linq;

namespace GaldeDex.DataObjects.Model
{
	/// <summary>
	/// Helpers that decide and announce the result of a team fight from the results of its
	/// individual bouts.
	/// </summary>
	internal static class FightModelExtensions
	{
		/// <summary>
		/// Seeded from a fresh Guid so instances created close together do not share the
		/// clock-based default seed.
		/// </summary>
		private static Random _rnd = new Random(Guid.NewGuid().GetHashCode());

		internal static bool CanBeProcessed(this IFightModel fightModel)
		{
			// True only when both side scores are above 1 and differ; any null model or null score
			// gives false.
			return fightModel?.RedTeamScr > 1 && fightModel?.BlueTeamScr > 1 && fightModel?.RedTeamScr != fightModel?.BlueTeamScr;
		}

		internal static bool CanProcess(this IFightModel fightModel)
		{
			// Needs a non-null model and at least one bout on either side; then every bout on both
			// sides must itself be decidable.
			var canProcess = fightModel != null
				&&
				(
					fightModel.RedTeamFightModels.Length > 0
					||
					fightModel.BlueTeamFightModels.Length > 0
				);

			if (canProcess)
			{
				for (int i = 0; i < 2; i++)
				{
					var teamFights = i == 0
						? fightModel.RedTeamFightModels
						: fightModel.BlueTeamFightModels;

					foreach (var team in teamFights)
					{
						canProcess &= team.CanBeProcessed();
					}
				}
			}

			return canProcess;
		}

		internal static bool IsBlueWon(this IFightModel fightModel)
		{
			return Object.ReferenceEquals(fightModel?.Winner, fightModel?.BlueTeamFightModels);
		}

		internal static bool IsRedWon(this IFightModel fightModel)
		{
			return Object.ReferenceEquals(fightModel?.Winner, fightModel?.RedTeamFightModels);
		}

		internal static bool IsWon(this IFightModel fightModel, ITeamModel team)
		{
			return Object.ReferenceEquals(fightModel?.Winner, team);
		}

		internal static bool Process(this IFightModel fightModel, IFightWinReasonModelProvider parentViewModel)
		{
			var result = false;

			// When the fight cannot be processed nothing is changed and false is returned, with no
			// random draw.
			if (fightModel.CanProcess())
			{
				ITeamModel winner = null;

				if (!result)
				{
					var canProcess = false;

					// Bouts with no points on either side are skipped. The first decidable
					// red-side bout with red points sets the winner.
					var teamFights = fightModel.RedTeamFightModels.Where(t => (t?.RedRoundScr ?? 0) + (t?.BlueRoundScr ?? 0) > 0).ToList();
					for (int i = 0; i < teamFights.Count; i++)
					{
						var team = teamFights[i];
						canProcess = team.CanBeProcessed();
						if (canProcess)
						{
							if (team.RedRoundScr > 0)
							{
								winner = team;
								break;
							}
						}
					}
				}

				if (!result)
				{
					var canProcess = false;

					// This pass overwrites any winner found by the red pass, so a qualifying
					// blue-side bout takes precedence.
					var teamFights = fightModel.BlueTeamFightModels.Where(t => (t?.RedRoundScr ?? 0) + (t?.BlueRoundScr ?? 0) > 0).ToList();
					for (int i = 0; i < teamFights.Count; i++)
					{
						var team = teamFights[i];
						canProcess = team.CanBeProcessed();
						if (canProcess)
						{
							if (team.BlueRoundScr > 0)
							{
								winner = team;
								break;
							}
						}
					}
				}

				// The last pass runs over both sides and overwrites again with any decidable bout
				// where blue outscores red.
				if (!result)
				{
					var canProcess = false;

					for (int i = 0; i < 2; i++)
					{
						var teamFights = i == 0
							? fightModel.RedTeamFightModels.Where(t => t?.BlueRoundScr > 0).ToList()
							: fightModel.BlueTeamFightModels.Where(t => t?.RedRoundScr > 0).ToList();
						for (int j = 0; j < teamFights.Count; j++)
						{
							var team = teamFights[j];
							canProcess = team.CanBeProcessed();
							if (canProcess)
							{
								if (team.RedRoundScr < team.BlueRoundScr)
								{
									winner = team;

									break;
								}
							}
						}
					}
				}

				result = winner != null;

				if (result)
				{
					// The side is taken from the deciding bout's own flag, not from which list it
					// was found in.
					if (winner.IsWonRedSide)
					{
						fightModel.Winner = fightModel.RedTeamFightModels;

						parentViewModel.ShowFightWinReason
						(
							fightModel.CurrentRing.ModelRing.Id.ToString(),
							fightModel.Place.ToString(),
							new Tuple<ITeamModel, string>
							(
								fightModel.RedTeamFightModels,
								winner.IsByAge ? RefereeConstants.TSnnWinReasons.CAA : RefereeConstants.TSnnWinReasons.CAR
							)
						);
					}
					else
					{
						fightModel.Winner = fightModel.BlueTeamFightModels;

						parentViewModel.ShowFightWinReason
						(
							fightModel.CurrentRing.ModelRing.Id.ToString(),
							fightModel.Place.ToString(),
							new Tuple<ITeamModel, string>
							(
								fightModel.BlueTeamFightModels,
								winner.IsByAge ? RefereeConstants.TSnnWinReasons.CAA : RefereeConstants.TSnnWinReasons.CAR
							)
						);
					}
				}
				else
				{
					// Next(1, 3) returns 1 or 2, so each side is drawn with equal chance; result
					// still stays false.
					switch (_rnd.Next(1, 3))
					{
					case 1:
						fightModel.Winner = fightModel.RedTeamFightModels;

						parentViewModel.ShowFightWinReason
						(
							fightModel.CurrentRing.ModelRing.Id.ToString(),
							fightModel.Place.ToString(),
							new Tuple<ITeamModel, string>
							(
								fightModel.RedTeamFightModels,
								RefereeConstants.TSnnWinReasons.RAND
							)
						);

						break;
					case 2:
						fightModel.Winner = fightModel.BlueTeamFightModels;

						parentViewModel.ShowFightWinReason
						(
							fightModel.CurrentRing.ModelRing.Id.ToString(),
							fightModel.Place.ToString(),
							new Tuple<ITeamModel, string>
							(
								fightModel.BlueTeamFightModels,
								RefereeConstants.TSnnWinReasons.RAND
							)
						);

						break;
					}
				}
			}

			return result;
		}
	}
}
