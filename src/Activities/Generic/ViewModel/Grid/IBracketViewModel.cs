namespace GaldeDex.Activities.Generic.ViewModel.Grid
{
    public enum BracketViewMode
    {
        Default,
        StandAlone,
        Report,
        Statistics
    };

    public enum TeamRole
    {
        None,
        Winner,
        Looser
    };

    /// <summary>
    /// The grid as its round boxes see it: how far the rounds are shown and which labels the
    /// third place and the final need.
    /// </summary>
    public interface IBracketViewModel
    {
        int Round { get; }
        bool ShowThirdPlace { get; }
        TeamRole Team1ToWin { get; }
        TeamRole Team2ToWin { get; }
        BracketViewMode ViewMode { get; }
        void MoveUp();
    }
}
