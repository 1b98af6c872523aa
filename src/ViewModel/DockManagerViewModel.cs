/*
 * Tracks the open competition documents and which one is active, and passes the active document's
 * title on as its own Title. Closing asks each document through OnClose first. Only when no
 * document cancels are documents removed, a new active one picked and OnDestroy called.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using DevExpress.Mvvm;

using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.MVVM;

namespace GaldeDex.ViewModel
{
	/// <summary>
	/// Holds the main window's open competition documents and the active one.
	/// </summary>
	public sealed class DockManagerViewModel : ViewModelBase, IDockManagerViewModel
	{
		private static readonly string TitlePropertyNameInternal = ExpressionUtils.GetPropertyName<DockManagerViewModel>(x => x.Title);

		private ICompetitionDocumentContent _activeDocument;

		public DockManagerViewModel()
		{
			OpenedFiles = new ObservableCollection<ICompetitionDocumentContent>();
		}

		public ICompetitionDocumentContent ActiveDocument
		{
			get { return _activeDocument; }
			set
			{
				// Only the active document is listened to, so the old one is unhooked before the
				// new one is hooked.
				if (_activeDocument != null)
					_activeDocument.PropertyChanged -= ActiveDocument_PropertyChanged;
				_activeDocument = value;
				if (_activeDocument != null)
					_activeDocument.PropertyChanged += ActiveDocument_PropertyChanged;
				RaisePropertyChanged(nameof(ActiveDocument));
				RaisePropertyChanged(TitlePropertyName);
			}
		}

		public ObservableCollection<ICompetitionDocumentContent> OpenedFiles { get; private set; }

		public object Title
		{
			get { return ActiveDocument == null ? null : ActiveDocument.Title; }
		}

		public string TitlePropertyName
		{
			get { return TitlePropertyNameInternal; }
		}

		private void ActiveDocument_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Title reads the active document, so its title change is raised as a change of this
			// Title.
			if (e.PropertyName == ActiveDocument.TitlePropertyName)
				RaisePropertyChanged(TitlePropertyName);
		}

		/// <summary>
		/// Asks the document (OnClose may cancel), then removes and destroys it.
		/// </summary>
		public void Close(ICompetitionDocumentContent document)
		{
			var e = new CancelEventArgs();
			document.OnClose(e);
			if (e.Cancel)
				return;
			Remove(document);
		}

		public void CloseAll(CancelEventArgs e)
		{
			// Every document is asked before any is removed, and all share one CancelEventArgs, so
			// a single cancel keeps all of them open.
			foreach (var document in OpenedFiles.ToList())
			{
				document.OnClose(e);
				if (e.Cancel)
					return;
			}
			// A copy is iterated because Remove changes OpenedFiles.
			foreach (var document in OpenedFiles.ToList())
				Remove(document);
		}

		public bool FindDocument(string filePath)
		{
			return OpenedFiles.Any(d => String.Equals(d.GetFilePath(), filePath, StringComparison.OrdinalIgnoreCase));
		}

		private void Remove(ICompetitionDocumentContent document)
		{
			OpenedFiles.Remove(document);
			if (ActiveDocument == document)
				ActiveDocument = OpenedFiles.LastOrDefault();
			document.OnDestroy();
		}
	}
}
