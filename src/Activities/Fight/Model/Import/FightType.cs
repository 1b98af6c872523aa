namespace GaldeDex.Activities.Fight.Model.Import
{
    /// <summary>
    /// The kind of the fights of a competition (Competition.fight_type): counted or exhibition.
    /// </summary>
    public enum FightType
    {
        Official,
        Exhibition
    }
}
