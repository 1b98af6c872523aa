using System.ComponentModel;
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
                    weightItemProxy = value;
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
				var oldTeam = team;
				if (team != value)
				{
					team = value;
					OnTeamChanged(oldTeam);
					RaisePropertyChanged();
				}
			}
        }

		private bool OnFilterSportDisciplineItems(object obj)
		{
			try
			{
				// Only SportsmanDisciplineItemViewModel entries pass the filter.
				return obj is SportsmanDisciplineItemViewModel;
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
				case "SelectedItem":
					{
						// An item that is not a DisciplineItemModel clears the discipline id and
						// name but leaves the rule, prefix and age category as they were.
						var disciplineItem = SportDisciplineItemProxy.SelectedItem as DisciplineItemModel;
						if (disciplineItem != null)
						{
							Team.SportDisciplineId = disciplineItem.DisciplineId;
							Team.SportDisciplineName = disciplineItem.Name;
							Team.RuleSetId = disciplineItem.RuleId;
							Team.RuleSetName = disciplineItem.Rule;

							Team.SportDisciplinePrefix = disciplineItem.Prefix;
							Team.AgecatName = disciplineItem.Agecat;
						}
						else
						{
							Team.SportDisciplineId = null;
							Team.SportDisciplineName = null;
						}
						
						Team.SportDisciplineItemId = disciplineItem?.Id;
						Team.SportWeightName = disciplineItem?.Weight;

                        // The name is extended with the discrimination weight and then the weight,
                        // so "Forms" can become "Forms A 54".
                        if (Team.SportDisciminationWeightName != null)
                        { 
                            Team.SportDisciplineName += ' ' + Team.SportDisciminationWeightName; 
                        }
                        if (Team.SportWeightName != null)
                        {
                            Team.SportDisciplineName += ' ' + Team.SportWeightName;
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

		protected override void InternalInitialize()
		{
			try
			{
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
				// Detaching here stops the team from keeping this dialog alive.
				if (team != null)
				{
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
