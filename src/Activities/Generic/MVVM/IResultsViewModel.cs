/*
 * Extends IDisciplineViewModel with the selected age and sex group items.
 */
using GaldeDex.DataObjects.Model;

namespace GaldeDex.Activities.Generic.MVVM
{
    interface IResultsViewModel : IDisciplineViewModel
    {
        IAgeModel GroupAgeItem { get; }
        ISexModel GroupSexItem { get; }
    }
}
