/*
 * Edit dialog view model for one team, tying the dialog to a team model and to a proxy that
 * carries the chosen discipline. Setting Team or SportDisciplineItemProxy moves the
 * PropertyChanged subscription from the old object to the new one. Team changes are forwarded
 * under the same property name, and a Name change rebuilds the title. A change of the proxy's Data
 * writes the chosen discipline into the team's first discipline entry. InternalInitialize keeps
 * the incoming title as OriginalTitle for a team without a name, Apply assigns the edited team to
 * the dialog's Parameter, and OnDestroy drops the team subscription.
 */
using System.ComponentModel;
using System.Linq;
using System.Data.SQLite;
using System.Windows;
using System.Windows.Data;

using GaldeDex.Activities.Generic.ViewModel;
using GaldeDex.Data;
using GaldeDex.Data.Model;
using GaldeDex.DataObjects.Model;
using GaldeDex.MVVM;
using GaldeDex.Properties;
using GaldeDex.ViewModel;

namespace GaldeDex.Activities.FightTeam.ViewModel
{
    public class EditTeamViewModel : EditDialogViewModel
    {
        public EditTeamViewModel()
        {
            Init();
        }

        private void Init()
        {
            try
            {

            }
            catch
            {
                throw;
            }
        }

		private bool readOnly;
		private ITeamModel<TeamAttributeModel, SportsmanAttributeModel> team;
		/// <summary>
		/// Backing field of SportDisciplineItemProxy.
		/// </summary>
		private AnyBindingProxy<IDisciplineModel> weightItemProxy;
		/// <summary>
		/// Backing field of SportDisciplineItemsView.
		/// </summary>
		private ListCollectionView weight_itemsView;

		private string OriginalTitle { get; set; }

		public SingleActivityViewModel ParentViewModel
		{
			get
			{
				return (SingleActivityViewModel)DocumentOwnerViewModel;
			}
		}

		public bool ReadOnly
		{
			get { return readOnly; }
			set
			{
				if (readOnly != value)
				{
					readOnly = value;
					RaisePropertyChanged();
				}
			}
		}

        public AnyBindingProxy<IDisciplineModel> SportDisciplineItemProxy
        {
            get
            {
                return weightItemProxy;
            }
            set
            {
                if (weightItemProxy != value)
                {
                    // Unsubscribing the old proxy first keeps a replaced proxy from still writing
                    // into the team.
                    if (weightItemProxy != null)
                        weightItemProxy.PropertyChanged -= SportDisciplineItemProxy_PropertyChanged;
                    weightItemProxy = value;
                    if (weightItemProxy != null)
                        weightItemProxy.PropertyChanged += SportDisciplineItemProxy_PropertyChanged;
                    RaisePropertyChanged();
                }
            }
        }

        public ListCollectionView SportDisciplineItemsView
		{
			get
			{
				return weight_itemsView;
			}
			set
			{
				if (weight_itemsView != value)
				{
					weight_itemsView = value;
					RaisePropertyChanged();
				}
			}
        }

        public ITeamModel<TeamAttributeModel, SportsmanAttributeModel> Team
        {
			get
			{
				return team;
			}
			set
			{
				// The old team is captured so OnTeamChanged can unsubscribe it once the field
				// holds the new one.
				var oldTeam = team;
				if (team != value)
				{
					team = value;
					OnTeamChanged(oldTeam);
					RaisePropertyChanged();
				}
			}
        }

		/// <summary>
		/// A null item fails the type test and is filtered out.
		/// </summary>
		private bool OnFilterSportDisciplineItems(object obj)
		{
			try
			{
				// Only discipline entries pass the filter.
				return obj is IDisciplineModel;
			}
			catch
			{
				throw;
			}
		}

		private void OnTeamChanged(ITeamModel<TeamAttributeModel, SportsmanAttributeModel> oldTeam)
		{
            if (oldTeam != null)
            {
                oldTeam.PropertyChanged -= Team_PropertyChanged;
            }

			if (team != null)
			{
				team.PropertyChanged += Team_PropertyChanged;
			}

			BuildTitle();
		}

		private void SportDisciplineItemProxy_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "Data":
					{
						// The chosen discipline becomes the team's discipline entry; no choice clears
						// the entry's discipline.
						var disciplineItem = SportDisciplineItemProxy.Data;
						// Only the first discipline entry is used, and any further entries stay
						// untouched; with no Data and no entry, nothing changes.
						var teamDiscipline = Team.TeamDisciplines.FirstOrDefault();
						if (disciplineItem != null)
						{
							if (teamDiscipline == null)
							{
								// The new entry is linked by both TeamModel and TeamId and added
								// to the team, so later choices find it as the first entry.
								teamDiscipline = new TeamDisciplineModel { TeamModel = Team, TeamId = Team.Id };
								Team.TeamDisciplines.Add(teamDiscipline);
							}
							teamDiscipline.Discipline = disciplineItem;
							teamDiscipline.DisciplineId = disciplineItem.Id;
						}
						else if (teamDiscipline != null)
						{
							teamDiscipline.Discipline = null;
							teamDiscipline.DisciplineId = null;
						}
					}
					break;
			}
		}

		private void Team_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			RaisePropertyChanged(e.PropertyName);

			switch (e.PropertyName)
			{
				case "Name":
					BuildTitle();
					break;
			}
		}

		private void BuildTitle()
		{
			string newTitle;
			// A team with a null Name shows OriginalTitle; an empty name is used as it is.
			if (Team != null && Team.Name != null)
			{
				newTitle = Team.Name;
			}
			else
			{
				newTitle = OriginalTitle;
			}

			if (Title != newTitle)
			{
				Title = newTitle;
			}
		} 

		protected override bool CanApply()
		{
			try
			{
				return true;
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Writes the edited team back to the one the dialog was opened for (its Parameter).
		/// </summary>
		protected override void Apply()
		{
			((GaldeDex.Model.IAssignable<ITeamModel<TeamAttributeModel, SportsmanAttributeModel>>)Parameter).Assign(Team);
			IsModified = true;
		}

		protected override void InternalInitialize()
		{
			try
			{
				// OriginalTitle is taken before BuildTitle can replace Title; until then it is
				// null.
				OriginalTitle = Title;
				BuildTitle();
			}
			catch
			{
				throw;
			}
		}

		public override void OnDestroy()
		{
			try
			{
				if (team != null)
				{
					// Unsubscribing keeps the team model from holding this dialog through its
					// event handler.
					team.PropertyChanged -= Team_PropertyChanged;
					team = null; 
				}
			}
			catch
			{
				throw;
			}
		}
	}
}
