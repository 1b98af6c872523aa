/*
 * Holds the offered and picked discipline lists of a picker dialog. On Apply it passes the picked
 * ones to the callback given at construction; Apply is always enabled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GaldeDex.DataObjects.Model;
using GaldeDex.ViewModel;

namespace GaldeDex.Activities.Generic.ViewModel
{
    /// <summary>
    /// Picks disciplines out of the ones offered; Apply hands the picked ones on.
    /// </summary>
    public class SelectDisciplineViewModel : EditDialogViewModel
    {
        private readonly Action<IList<IDisciplineModel>> _applied;

        public SelectDisciplineViewModel(Action<IList<IDisciplineModel>> applied)
        {
            // A null callback is allowed, and Apply then does nothing.
            _applied = applied;
            SelectableItems = new ObservableCollection<IDisciplineModel>();
            SelectedItems = new ObservableCollection<IDisciplineModel>();
        }

        public ObservableCollection<IDisciplineModel> SelectableItems { get; private set; }

        public ObservableCollection<IDisciplineModel> SelectedItems { get; private set; }

        protected override bool CanApply()
        {
            return true;
        }

        protected override void Apply()
        {
            // ToList hands over a snapshot, so later changes to SelectedItems do not reach the
            // receiver.
            _applied?.Invoke(SelectedItems.ToList());
        }
    }
}
