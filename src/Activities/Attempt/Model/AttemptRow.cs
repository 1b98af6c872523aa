using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using GaldeDex.DataObjects.Model;
using GaldeDex.Model;

namespace GaldeDex.Activities.Attempt.Model
{
	internal sealed partial class AttemptRow : 
		NotifyModifiedModel,
		IAttemptRow,
		IDataErrorInfo
	{
		#region Constructor & Initialization

		/// <summary>
		/// Default constructor
		/// </summary>
		public AttemptRow()
		{
			// All construction work goes through Init, so this constructor adds nothing of its
			// own.
			Init();
		}

		/// <summary>
		/// A row of the team's entry: one cell a attempt, in the order of their numbers, each cell
		/// linked to the one before it.
		/// </summary>
		public AttemptRow(ITeamDisciplineModel teamDiscipline, IEnumerable<IAttemptModel> attempts) : this()
		{
			TeamDisciplineModel = teamDiscipline;
			IAttemptProxy prev = null;
			foreach (var attempt in attempts.OrderBy(a => a.Num))
			{
				Attempts.Add(attempt);
				var proxy = new AttemptProxy { Num = attempt.Num, PrevAttempt = prev, Attempt = attempt };
				AttemptMatrix.Add(proxy);
				prev = proxy;
			}
		}

		/// <summary>
		/// Finalizer
		/// </summary>
		~AttemptRow()
		{
		}

		private void Init()
		{
			AttemptMatrix = new ObservableCollection<IAttemptProxy>();
			Attempts = new ObservableCollection<IAttemptModel>();
		}

		#endregion

		public ObservableCollection<IAttemptProxy> AttemptMatrix { get; private set; }

		public ObservableCollection<IAttemptModel> Attempts { get; private set; }

		public ITeamDisciplineModel TeamDisciplineModel { get; private set; }

		public IEnumerable<KeyValuePair<long?, ITeamDisciplineModel>> TeamDisciplines
		{
			get
			{
				var team = TeamDisciplineModel == null ? null : TeamDisciplineModel.TeamModel as ITeamDisciplineCollection;
				return team == null ? Enumerable.Empty<KeyValuePair<long?, ITeamDisciplineModel>>()
					: team.TeamDisciplines.Select(td => new KeyValuePair<long?, ITeamDisciplineModel>(td.DisciplineId, td));
			}
		}

		public bool IsDetached { get; private set; }

		public void Detach()
		{
			beforeDetach();
			IsDetached = true;
		}

		/// <summary>
		/// The errors of the row's cells, one a line.
		/// </summary>
		public string Error
		{
			get
			{
				var errors = AttemptMatrix.Select(p => ((IDataErrorInfo)p).Error).Where(e => !string.IsNullOrEmpty(e));
				return errors.Any() ? string.Join("", errors) : null;
			}
		}

		public string this[string columnName]
		{
			get { return null; }
		}
	}
}
