using GaldeDex.DataObjects.Model;
using GaldeDex.MVVM;


namespace GaldeDex.Model
{
    /// <summary>
    /// A sportsman of an activity as the search lists it, with the entry (team) he belongs to.
    /// </summary>
    public sealed class SportsmanSearchItem : SearchItem
    {
        public SportsmanSearchItem(ITeamModel<TeamAttributeModel, SportsmanAttributeModel> team, ISportsmanModel sportsman)
        {
            Team = team;
            Sportsman = sportsman;
            Title = sportsman.FIO;
        }

        public ITeamModel<TeamAttributeModel, SportsmanAttributeModel> Team { get; private set; }

        public ISportsmanModel Sportsman { get; private set; }

        public override bool IsMatching(IsMatchingDelegate match, string inputValue, out int weight)
        {
            return match(Title, inputValue, out weight);
        }

        protected override void InternalInitialize()
        {
        }
    }
}
