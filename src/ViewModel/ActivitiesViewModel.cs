/*
 * Lets the user pick activities from a list and hands the checked ones on through the messenger;
 * the select command is available only while at least one item in Activities is marked selected.
 */
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using DevExpress.Mvvm;
using GaldeDex.Model;
using GaldeDex.MVVM;

namespace GaldeDex.ViewModel
{
	public class ActivitiesViewModel : DocumentContentViewModel
	{
		public ActivitiesViewModel()
		{
			Init();
		}

		private void Init()
		{
			SelectCommand = new DelegateCommand(Select, CanSelect);
		}

		public ICommand SelectCommand { get; set; }

		public ObservableCollection<ActivityModelItem> Activities { get; set; }

		private bool CanSelect()
		{
			return Activities != null && Activities.Any(a => a.IsSelected);
		}

		protected override void InternalInitialize()
		{
		}

		private void Select()
		{
			Messenger.Default.Send(
				new RequestEvent<ObservableCollection<ActivityModelItem>, ObservableCollection<ActivityModelItem>>
					(this)
				{
					// Copies only the checked items into a new collection, so with 2 of 5 items
					// checked the receiver gets a collection of 2.
					Value = new ObservableCollection<ActivityModelItem>(Activities.Where(a => a.IsSelected))
				});
		}
	}
}
