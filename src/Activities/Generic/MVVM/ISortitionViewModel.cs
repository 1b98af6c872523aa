/*
 * Declares a selected index and Activate, which takes an age and a discipline model.
 */
using GaldeDex.DataObjects.Model;

namespace GaldeDex.Activities.Generic.MVVM
{
    interface ISortitionViewModel
    {
        int SelectedIndex { get; set; }

        void Activate(IAgeModel ageItemModel, IDisciplineModel disciplineItemModel);
    }
}
