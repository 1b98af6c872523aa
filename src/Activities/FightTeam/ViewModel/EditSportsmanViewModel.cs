/*
 * Edit dialog view model for one sportsman. Setting Sportsman moves the PropertyChanged
 * subscription from the old model to the new one, forwards each model change under the same
 * property name, and rebuilds the dialog title from surname and first name. InternalInitialize
 * keeps the incoming title as OriginalTitle, which is shown when there is no sportsman or surname;
 * Apply assigns the edited model to the dialog's Parameter, and OnDestroy drops the subscription.
 */
using System.ComponentModel;
using System.Data.SQLite;
using System.Windows;

using GaldeDex.Activities.Generic.ViewModel;
using GaldeDex.Data;
using GaldeDex.Data.Model;
using GaldeDex.DataObjects.Model;
using GaldeDex.MVVM;
using GaldeDex.Properties;
using GaldeDex.ViewModel;

namespace GaldeDex.Activities.FightTeam.ViewModel
{
    public class EditSportsmanViewModel : EditDialogViewModel
    {
        public EditSportsmanViewModel()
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
		private ISportsmanModel<SportsmanAttributeModel> sportsman;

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

        public ISportsmanModel<SportsmanAttributeModel> Sportsman
        {
			get
			{
				return sportsman;
			}
			set
			{
				// The old model is captured before the field changes so OnSportsmanChanged can
				// unsubscribe it.
				var oldSportsman = sportsman;
				if (sportsman != value)
				{
					sportsman = value;
					OnSportsmanChanged(oldSportsman);
					RaisePropertyChanged();
				}
			}
        }

		private void OnSportsmanChanged(ISportsmanModel<SportsmanAttributeModel> oldSportsman)
		{
			if (oldSportsman != null)
			{
				oldSportsman.PropertyChanged -= Sportsman_PropertyChanged;
			}

			if (sportsman != null)
			{
				sportsman.PropertyChanged += Sportsman_PropertyChanged;
			}

            BuildTitle();
		}

		private void Sportsman_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Forwarding every name lets bindings on the dialog follow the model's properties.
			RaisePropertyChanged(e.PropertyName);

			switch (e.PropertyName)
			{
				case "Surname":
				case "Firstname":
					BuildTitle();
					break;
			}
		}

		private void BuildTitle()
		{
			string newTitle;
			// A null Surname falls back to OriginalTitle even when Firstname is set; a null
			// Firstname yields the surname followed by a space.
			if (Sportsman != null && Sportsman.Surname != null)
			{
				newTitle = $"{Sportsman.Surname} {Sportsman.Firstname}";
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
		/// Writes the edited sportsman back to the one the dialog was opened for (its Parameter).
		/// </summary>
		protected override void Apply()
		{
			((GaldeDex.Model.IAssignable<ISportsmanModel<SportsmanAttributeModel>>)Parameter).Assign(Sportsman);
			IsModified = true;
		}

		protected override void InternalInitialize()
		{
			try
			{
				// OriginalTitle must be taken before BuildTitle can replace Title; until then it
				// is null.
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
				if (sportsman != null)
				{
					// Unsubscribing keeps the model from holding this dialog through its event
					// handler.
					sportsman.PropertyChanged -= Sportsman_PropertyChanged;
					sportsman = null; 
				}
			}
			catch
			{
				throw;
			}
		}
	}
}
