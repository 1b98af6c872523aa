namespace GaldeDex.Activities.Attempt.ViewModel
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using Generic.Model;
    using Generic.MVVM;
    using Generic.ViewModel;
    using GaldeDex.Activities.ViewModel;
    using GaldeDex.DataObjects.Model;

    /// <summary>
    /// The results page: the places of each discipline's entries, from the points of their
    /// attempts.
    /// </summary>
    public sealed class ResultsViewModel : SubDocumentViewModel, ISubDocumentViewModel<AttemptActivityViewModel>, IDisciplineViewModel
    {
        public ResultsViewModel()
        {
            Init();
        }

        void Init()
        {
            Results = new ObservableCollection<IRankModel>();
        }

        public AttemptActivityViewModel ParentViewModel => ParentUntil<AttemptActivityViewModel>();

        /// <summary>
        /// The discipline whose places are shown; null shows every discipline's.
        /// </summary>
        public IDisciplineModel ActiveSportDisciplineItem
        {
            get { return GetValue(() => ActiveSportDisciplineItem); }
            set { SetValue(value, () => ActiveSportDisciplineItem, _ => Refresh()); }
        }

        public ObservableCollection<IRankModel> Results { get; private set; }

        public override void ClearCollections()
        {
            Results.Clear();
        }

        protected override void InternalInitialize()
        {
        }

        public override void OnDestroy()
        {
        }

        /// <summary>
        /// An entry's points are the points of its attempts. In each discipline the entries are
        /// placed by their points, highest first; entries with equal points share their places.
        /// </summary>
        public override void Refresh()
        {
            ClearCollections();
            var parent = ParentViewModel;
            var entries = (from t in parent.Teams
                           from td in t.TeamDisciplines
                           where td.Discipline != null
                           where ActiveSportDisciplineItem == null || td.Discipline == ActiveSportDisciplineItem
                           select new
                           {
                               Team = t,
                               td.Discipline,
                               Points = parent.Attempts.Where(a => a.TeamId == td.TeamId && a.DisciplineId == td.DisciplineId).Sum(a => a.Points)
                           }).ToList();
            foreach (var entry in entries.OrderBy(e => parent.SportDisciplineItems.IndexOf(e.Discipline)).ThenByDescending(e => e.Points))
            {
                var inDiscipline = entries.Where(e => e.Discipline == entry.Discipline).ToList();
                var placeFrom = inDiscipline.Count(e => e.Points > entry.Points) + 1;
                Results.Add(new RankModel
                {
                    Num = Results.Count + 1,
                    Discipline = entry.Discipline,
                    TeamModel = entry.Team,
                    PlaceFrom = placeFrom,
                    PlaceTo = placeFrom + inDiscipline.Count(e => e.Points == entry.Points) - 1
                });
            }
        }
    }
}
