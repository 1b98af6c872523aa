/*
 * Shows a list of options and sends the selected one through the messenger, either by the select
 * command, which needs a selection, or by double-clicking a row.
 */
using System.Collections.ObjectModel;
using DevExpress.Mvvm.POCO;
using System.Windows.Input;
using DevExpress.Mvvm;
using GaldeDex.Model;
using GaldeDex.MVVM;

namespace GaldeDex.ViewModel
{
	public class ErrorsViewModel : DocumentContentViewModel
	{
		public ErrorsViewModel()
		{
			Init();
		}

		private void Init()
		{
			SelectCommand = new DelegateCommand(Select, CanSelect);
			MouseDoubleClickCommand = new DelegateCommand<object>(MouseDoubleClick);
		}

		public ICommand SelectCommand { get; set; }

		public ICommand MouseDoubleClickCommand { get; set; }

		public ObservableCollection<IOptionModel> Options { get; set; }

		public IOptionModel SelectedOption { get; set; }

		private void MouseDoubleClick(object obj)
		{
			// Calls Select without checking CanSelect, so with no selection the sent Value is
			// null.
			Select();
		}

		private bool CanSelect()
		{
			return SelectedOption != null;
		}

		protected override void InternalInitialize()
		{
		}

		private void Select()
		{
			Messenger.Default.Send(
				new RequestEvent<IOptionModel, IOptionModel>(this)
				{
					Value = SelectedOption
				});
		}
	}
}
