/*
 * Declares an internal interface with a single read-only boolean, ThirdPlace.
 */
using GaldeDex.DataObjects.Model;

namespace GaldeDex.Activities.Generic.MVVM
{
    interface IDisciplinesOwner
    {
        bool ThirdPlace { get; }
    }
}
