/*
 * Abstract subclass of FightGridViewModelBase that adds no members of its own.
 */
namespace GaldeDex.Activities.Generic.ViewModel
{
    public abstract class FightGridViewModelBaseV : FightGridViewModelBase
    {
        protected FightGridViewModelBaseV()
        {
        }
    }
}
