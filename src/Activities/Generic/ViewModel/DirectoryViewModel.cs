/*
 * A generic edit dialog for an activity's reference rows. Its working list starts as a copy of the
 * parent's list, and every change to a row or to the list sets IsModified, which alone enables
 * Apply. Subclasses supply the parent list, the table name and the way a new row is made.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Input;
using DevExpress.Mvvm;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Data;
using GaldeDex.Helpers;
using GaldeDex.ViewModel;

namespace GaldeDex.Activities.Generic.ViewModel
{
    /// <summary>
    /// The rows about to be deleted; setting Cancel keeps them.
    /// </summary>
    public class CancelDeleteEventArgs<T> : CancelEventArgs
    {
        public CancelDeleteEventArgs(IList<T> items)
        {
            Items = items;
        }

        public IList<T> Items { get; private set; }
    }

    /// <summary>
    /// A reference list of the parent activity in a dialog: rows are added, changed and deleted in
    /// Items, and Apply writes them to the activity's rows of the table through SQLiteDB and hands
    /// them to the activity's list.
    /// </summary>
    public abstract class DirectoryViewModel<T> : EditDialogViewModel where T : class, IDataTransferObject, INotifyPropertyChanged
    {
        public event EventHandler<CancelDeleteEventArgs<T>> CancelDelete;

        public ICommand AddCommand { get; private set; }

        public ICommand DeleteCommand { get; private set; }

        public ObservableCollection<T> Items { get; private set; }

        public T SelectedItem
        {
            get { return GetValue(() => SelectedItem); }
            set { SetValue(value, () => SelectedItem); }
        }

        protected IActivityDocumentContent ParentActivity
        {
            get { return (IActivityDocumentContent)DocumentOwnerViewModel; }
        }

        protected abstract ObservableCollection<T> ParentItems { get; }

        protected abstract string TableName { get; }

        protected abstract T CreateItem(long? activityId);

        protected override void InternalInitialize()
        {
            base.InternalInitialize();

            // Items is a new collection holding the parent's rows, so adding or removing here
            // leaves the parent's list alone until Apply. The row objects are shared, so field
            // edits reach the parent's rows at once.
            Items = new ObservableCollection<T>(ParentItems);
            // Each loaded row is watched, so any field edit enables Apply.
            foreach (var item in Items)
                item.PropertyChanged += Item_PropertyChanged;
            AddCommand = new DelegateCommand(Add);
            DeleteCommand = new DelegateCommand(Delete);
        }

        private void Add()
        {
            // A new row is watched like a loaded one and becomes the selection.
            var item = CreateItem(ParentActivity.Activity.Id);
            item.PropertyChanged += Item_PropertyChanged;
            Items.Add(item);
            SelectedItem = item;
            IsModified = true;
        }

        /// <summary>
        /// The owner is asked through CancelDelete first; a cancelled deletion keeps the row.
        /// </summary>
        private void Delete()
        {
            if (SelectedItem == null)
                return;

            // The list holds just the selected row. With no handler attached, nothing sets Cancel
            // and the row is always removed.
            var e = new CancelDeleteEventArgs<T>(new List<T> { SelectedItem });
            CancelDelete?.Invoke(this, e);
            if (e.Cancel)
                return;

            // The handler is unhooked before removal, so later changes to a deleted row no longer
            // mark the dialog.
            SelectedItem.PropertyChanged -= Item_PropertyChanged;
            Items.Remove(SelectedItem);
            SelectedItem = null;
            IsModified = true;
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsModified = true;
        }

        protected override bool CanApply()
        {
            return IsModified;
        }

        protected override void Apply()
        {
            var db = ParentActivity.Document.DB;
            // The activity's current rows of the table are read. The subclass's table name goes
            // into the SQL text as given, and the activity id goes in as a parameter.
            var table = db.Select("SELECT * FROM [" + TableName + "] WHERE [activity_id] = @activity_id", new SQLiteParameter("@activity_id", ParentActivity.Activity.Id));
            table.TableName = TableName;
            // The rows read and the dialog's Items are handed to AssignUtils.Assign, keyed on the
            // id column.
            AssignUtils.Assign(db, "id", table, Items, items => items);

            // The parent list is then matched to Items by reference: rows missing from Items are
            // removed, and new ones are appended. The ToList snapshots keep each loop from
            // enumerating the list it changes.
            foreach (var item in ParentItems.Except(Items).ToList())
                ParentItems.Remove(item);
            foreach (var item in Items.Except(ParentItems).ToList())
                ParentItems.Add(item);
            // Clearing IsModified disables Apply until the next change.
            IsModified = false;
        }
    }
}
