/*
 * Declares a view model that exposes its active discipline; IResultsViewModel extends it.
 */
using GaldeDex.DataObjects.Model;

namespace GaldeDex.Activities.Generic.MVVM
{
    interface IDisciplineViewModel
    {
        IDisciplineModel ActiveSportDisciplineItem { get; }
    }
}
