/*
 * Wraps a discipline model for display, passing Fights and Teams straight through to it while
 * keeping the title, image source and the active, inactive and total counts as plain values of its
 * own. The model is attached with AddModelTo when DisciplineItemModel is set and fetched again
 * with FindModel whenever it is read, so Fights and Teams reflect the current model.
 */
using System.Collections.ObjectModel;
using GaldeDex.DataObjects.Model;
using GaldeDex.MVVM;
using DevExpress.Mvvm;

namespace GaldeDex.Activities.Generic.ViewModel
{
	public class DisciplineItemViewModel : GaldeDex.MVVM.ViewModel
	{
		#region Construction ========================================================================
		public DisciplineItemViewModel()
			: base()
		{
			// Initialise - - - - - - - - - - - - - - - - - - - - - -
			Init();
		}
		private void Init()
		{
			// Commands  - - - - - - - - - - - - - - - - - - - - - - -
		}
		#endregion Construction

		#region Properties ==========================================================================
		// ActiveCount - - - - - - - - - - - - - - - - - - - - - - - - 
		public int ActiveCount { get; set; }

		// DisciplineItemModel - - - - - - - - - - - - - - - - - - - - - - - - 
		public IDisciplineModel DisciplineItemModel
		{
			get { return FindModel<IDisciplineModel>(); }
			set
			{
				AddModelTo(value);
				// A change notice goes out for Fights because that property reads through the
				// model just attached.
				OnPropertyChanged("Fights");
			}
		}

		// Fights - - - - - - - - - - - - - - - - - - - - - - - - - - - 
		public ObservableCollection<IFightModel> Fights
		{
            // Fights and Teams store nothing themselves, so a model has to be set before either is
            // read or written.
            get {
                     return DisciplineItemModel.Fights;
                }
            set
            {
                DisciplineItemModel.Fights = value;
                OnPropertyChanged("Fights");
            }
		}

		// ImageSource - - - - - - - - - - - - - - - - - - - - - - - -
		public string ImageSource { get; set; }

		// InactiveCount - - - - - - - - - - - - - - - - - - - - - - - - 
		public int InactiveCount { get; set; }

		// Teams - - - - - - - - - - - - - - - - - - - - - - - 
		public ObservableCollection<ITeamModel<TeamAttributeModel, SportsmanAttributeModel>> Teams
		{
			get { return DisciplineItemModel.Teams; }
			set
			{
				DisciplineItemModel.Teams = value;
				OnPropertyChanged("Teams");
			}
		}

		// TotalCount - - - - - - - - - - - - - - - - - - - - - - - - 
		public int TotalCount { get; set; }

		// Title - - - - - - - - - - - - - - - - - - - - - - - - - - - - 
		public string Title { get; set; }
		#endregion Properties

		#region Functions ===========================================================================
		/// <summary>
		/// Empty: unlike CourtViewModel, nothing is subscribed on initialisation.
		/// </summary>
		protected override void InternalInitialize()
		{
		}
		#endregion Functions
	}
}
