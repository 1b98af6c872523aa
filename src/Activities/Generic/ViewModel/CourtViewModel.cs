/*
 * Holds a list of discipline view models, tagged with Court and Day numbers, and keeps FightCount
 * equal to the number of active fights across them. Add appends an item, raises a change notice
 * for DisciplineItems and recomputes the count. After InternalInitialize has run, other changes to
 * the collection also recompute it through the CollectionChanged handler. The owning parent is
 * looked up on demand rather than stored.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Specialized;
using System.Windows.Input;
using System.Xml.Serialization;
using DevExpress.Mvvm;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.DataObjects.Model;
using GaldeDex.MVVM;

namespace GaldeDex.Activities.Generic.ViewModel
{
	[System.Diagnostics.DebuggerDisplay("Day={Day}, Court={Court}")]
	public class CourtViewModel : GaldeDex.MVVM.ViewModel
	{
		#region Construction ========================================================================
		public CourtViewModel()
			: base()
		{
			// Initialise - - - - - - - - - - - - - - - - - - - - - -
			Init();
		}
		private void Init()
		{
			// The collection is created here so that Add and InternalInitialize find it non-null.
			// InternalInitialize subscribes to this instance, so a collection assigned through the
			// setter later is not watched.
			DisciplineItems = new ObservableCollection<DisciplineItemViewModel>();

			// Commands - - - - - - - - - - - - - - - - - - - - - - - 
			MouseDoubleClickCommand = new DelegateCommand<object>(MouseDoubleClick);
		}
		#endregion Construction

		#region Properties ==========================================================================

		public ICommand MouseDoubleClickCommand { get; set; }

		// Court - - - - - - - - - - - - - - - - - - - - - - - - - - -
		public int Court { get; set; }

		// Day - - - - - - - - - - - - - - - - - - - - - - - - - - - -
		public int Day { get; set; }

		// DisciplineItems - - - - - - - - - - - - - - - - - - - - - -
		public ObservableCollection<DisciplineItemViewModel> DisciplineItems { get; set; }

		// FightCount - - - - - - - - - - - - - - - - - - - - - - - -
		public int FightCount { get; set; }

		// IsEnabled - - - - - - - - - - - - - - - - - - - - - - - - -
		public bool IsEnabled { get; set; }

		// ParentViewModel- - - - - - - - - - -
		private IDisciplinesOwner ParentViewModel
		{
			get 
			{
				// Resolved through ParentAs on every read rather than cached.
				return ParentAs<IDisciplinesOwner>();
			}
		}

		// SelectedDisciplineItem - - - - - - - - - - - - - - - - - -
		public DisciplineItemViewModel SelectedDisciplineItem { get; set; }
		#endregion Properties

		#region Functions ===========================================================================
		private void DisciplineItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			FightCount = CalcFightCount();
		}

		private void MouseDoubleClick(Object obj)
		{
		}

		internal void Add(DisciplineItemViewModel disciplineItem)
		{
			DisciplineItems.Add(disciplineItem);
			OnPropertyChanged("DisciplineItems");

			// Recomputes directly with null arguments because the handler ignores them. This keeps
			// FightCount current even before InternalInitialize has subscribed; after that, the
			// count is simply computed twice.
			DisciplineItems_CollectionChanged(null, null);
		}

		private Int32 CalcFightCount()
		{
			// Counts every active fight on the court, e.g. 3 disciplines with 4, 5 and 2 fights, one
			// of them a bye, give 10. A discipline with no model or null Fights makes this throw.
			return DisciplineItems.SelectMany(d => d.Fights.Where(f => f.IsActive)).Count();
		}

		internal Boolean CanAdd()
		{
			// CanAdd and CanRemove both return true in every state, since flag stays false.
			Boolean flag = false;
			return (!flag);
		}

		internal Boolean CanRemove()
		{
			Boolean flag = false;
			return (!flag);
		}

		protected override void InternalInitialize()
		{
			DisciplineItems.CollectionChanged += new NotifyCollectionChangedEventHandler(DisciplineItems_CollectionChanged);
		}

		internal void Remove()
		{
			// Only the selection is cleared; DisciplineItems and FightCount are left unchanged.
			SelectedDisciplineItem = null;
		}
		#endregion Functions
	}
}
