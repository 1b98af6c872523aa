/*
 * Loads competitions from the web service into a list shown by the view, and lets the user send
 * the chosen one on through the messenger. Rendering the content starts a refresh, which empties
 * the list, sets IsRunning, makes a new cancellation source and adds each received item to the
 * list. Double-click and the select command both send ActiveCompetition. A load failure is logged,
 * or shown in a message box when there is no log service.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Documents.DocumentStructures;
using GaldeDex.DataObjects.Json;
using GaldeDex.DataObjects.Json.Get;
using GaldeDex.Services;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using GaldeDex.Model;
using GaldeDex.MVVM;

using Task = System.Threading.Tasks.Task;

using ICommand = System.Windows.Input.ICommand;

namespace GaldeDex.ViewModel
{
	public class CompetitionsViewModel : DocumentContentViewModel
	{
		private CancellationTokenSource _cts;

		public CompetitionsViewModel()
		{
			Init();
		}

		private void Init()
		{
			ContentRenderedCommand = new DelegateCommand<EventArgs>(ContentRendered);
			MouseDoubleClickCommand = new DelegateCommand<object>(MouseDoubleClick);
			RefreshCommand = new DelegateCommand(Refresh, CanRefresh);
			SelectCommand = new DelegateCommand(Select, CanSelect);
			// The list the view binds to is made once; a refresh empties and fills that same list.
			Competitions = new ObservableCollection<CompetitionObject>();
		}

		public ICommand ContentRenderedCommand { get; set; }

		public ICommand MouseDoubleClickCommand { get; set; }

		public IDelegateCommand RefreshCommand { get; set; }

		public ICommand SelectCommand { get; set; }

		public CompetitionObject ActiveCompetition { get; set; }

		public ObservableCollection<CompetitionObject> Competitions { get; set; }

		public string Error { get; set; }

		public bool IsRunning { get; set; }

		private ILogService LogService
		{
			get { return GetService<ILogService>(); }
		}

		private IWebService WebService
		{
			get { return GetService<IWebService>(); }
		}

		private void ContentRendered(EventArgs arg)
		{
			Refresh();
		}

		private void MouseDoubleClick(object row)
		{
			if (SelectCommand.CanExecute(null))
				SelectCommand.Execute(null);
		}

		/// <summary>
		/// Keeps the document open instead of closing it and only drops the current selection.
		/// </summary>
		public override void OnClose(CancelEventArgs e)
		{
			e.Cancel = true;
			ActiveCompetition = null;
		}

		public override void OnDestroy()
		{
			if (_cts != null && !_cts.IsCancellationRequested)
			{
				_cts.Cancel();
				_cts.Dispose();
			}
		}

		private void OnIsRunningChanged()
		{
			((IDelegateCommand) RefreshCommand).RaiseCanExecuteChanged();
		}

		internal void Cancel()
		{
			// Lets a running load stop adding items, because the callback in Run checks this token
			// before each add.
			if (_cts != null && !_cts.IsCancellationRequested)
				_cts.Cancel();
		}

		private bool CanRefresh()
		{
			// Refresh is blocked while a load runs and when no web service can be found.
			return !IsRunning && WebService != null;
		}

		private bool CanSelect()
		{
			return ActiveCompetition != null;
		}

		private void Clear()
		{
			if (Competitions == null)
			{
				Competitions = new ObservableCollection<CompetitionObject>();
			}
			else
			{
				Competitions.Clear();
			}
		}

		protected override void InternalInitialize()
		{
		}

		private void Refresh()
		{
			Clear();
			IsRunning = true;
			// Each refresh replaces the field with a fresh source, so Cancel and OnDestroy act on
			// the latest load.
			var ct = (_cts = new CancellationTokenSource()).Token;

			Run(WebService, ct);
		}

		private void Run(IWebService webService, CancellationToken ct)
		{
			if (webService == null)
			{
				IsRunning = false;
				GetService<IMessageBoxService>().ShowMessage(GaldeDex.Properties.Resources.Error);
				return;
			}

			string error = null;
			try
			{
				webService.GetCompetitions(item =>
				{
					// Items that arrive after cancellation are not added to the list.
					if (!ct.IsCancellationRequested)
						Competitions.Add(item);
				});
			}
			catch (Exception ex)
			{
				var logService = LogService;
				if (logService != null)
					logService.Error(GaldeDex.Properties.Resources.Error, ex);
				else
					error = GaldeDex.Properties.Resources.Error;
			}

			// Reached after both success and failure, so CanRefresh stops blocking a new refresh
			// either way.
			IsRunning = false;

			if (!string.IsNullOrEmpty(error))
			{
				GetService<IMessageBoxService>().ShowMessage(error);
			}
		}

		private void Select()
		{
			Messenger.Default.Send(new RequestEvent<CompetitionObject, CompetitionObject>(this)
			{
			   Value = ActiveCompetition
			});
		}
	}
}
