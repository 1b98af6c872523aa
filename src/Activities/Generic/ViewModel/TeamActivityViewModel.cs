using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Data;
using GaldeDex.DataObjects.Json.Put;
using GaldeDex.DataObjects.Model;
using GaldeDex.Helpers;

namespace GaldeDex.Activities.Generic.ViewModel
{
    /// <summary>
    /// An activity whose entrants are teams (a sportsman enters as a team of one): it keeps the
    /// activity's teams, reads them with its data and hands them to the upload.
    /// </summary>
    public abstract class TeamActivityViewModel<TEAMATTR, SPATTR> : SingleActivityViewModel
        where TEAMATTR : class, IAttributeModel<TEAMATTR>, new()
        where SPATTR : class, IAttributeModel<SPATTR>, new()
    {
        #region Constructor
        public TeamActivityViewModel()
            : base()
        {
            Init();
        }
        #endregion
        #region Methods

        private void Init()
        {
            Teams = new ObservableCollection<ITeamModel<TEAMATTR, SPATTR>>();
            Teams.CollectionChanged += Teams_CollectionChanged;
        }

        #endregion
        #region Properties

        public ObservableCollection<ITeamModel<TEAMATTR, SPATTR>> Teams { get; private set; }

        #endregion
        #region Event Handlers

        private void Team_Modified(object sender, EventArgs e)
        {
            RaiseModified();
        }

        /// <summary>
        /// A team taken out of the list loses its handler and closes the pages that show it; a
        /// Reset (Clear) carries no removed teams.
        /// </summary>
        private void Teams_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (ITeamModel<TEAMATTR, SPATTR> team in e.NewItems)
                {
                    team.Modified += Team_Modified;
                }
            }

            if (e.OldItems != null)
            {
                foreach (ITeamModel<TEAMATTR, SPATTR> team in e.OldItems)
                {
                    team.Modified -= Team_Modified;

                    OnTeamRemoved(team);
                }
            }
        }

        protected virtual void OnTeamRemoved(ITeamModel<TEAMATTR, SPATTR> team)
        {
            var vms = from v in ViewModels
                      where v.DataModel != null &&
                            v.DataModel.Equals(team)
                      select v;

            if (vms.Any())
            {
                vms.ToList().ForEach(vm => vm.DestroyViewDocument());
            }
        }

        #endregion

        /// <summary>
        /// A page is made when its view first asks for it: it becomes a page of this activity,
        /// which then refreshes it with the others; an edit on the page marks the activity modified.
        /// </summary>
        protected ISubDocumentViewModel Page(ref ISubDocumentViewModel page, Func<ISubDocumentViewModel> create)
        {
            if (page == null)
            {
                page = create();
                GaldeDex.MVVM.ViewModelExtensions.SetParentViewModel((DevExpress.Mvvm.ISupportParentViewModel)page, this);
                page.Initialize();
                page.Modified += (sender, e) => RaiseModified();
                ViewModels.Add(page);
                page.Refresh();
            }
            return page;
        }

        /// <summary>
        /// The teams' entries in the disciplines are read from the activity's database; an entry
        /// knows its team and its discipline.
        /// </summary>
        protected void RefreshTeamDisciplines()
        {
            var teamDisciplines = Document.DB.GetTeamDisciplineModels(Activity.Id.Value);
            foreach (var team in Teams)
            {
                // What is read is no edit of the team.
                team.SupressModified = true;
                team.TeamDisciplines.Assign(teamDisciplines.Where(td => td.TeamId == team.Id));
                foreach (var td in team.TeamDisciplines)
                {
                    td.TeamModel = team;
                    td.Discipline = SportDisciplineItems.FirstOrDefault(d => d.Id == td.DisciplineId);
                }
                team.SupressModified = false;
                team.ResetModified();
            }
        }

        /// <summary>
        /// The teams lose their handlers and are detached before the clear, since the Reset it
        /// raises would not unhook them.
        /// </summary>
        protected override void ClearCollections()
        {
            foreach (var team in Teams)
            {
                team.Modified -= Team_Modified;
                team.Detach();
            }
            Teams.Clear();
            base.ClearCollections();
        }

        /// <summary>
        /// The table that keeps each activity's competition attributes.
        /// </summary>
        private const string CompetitionAttributeTable = "CompetitionAttribute";

        /// <summary>
        /// The concrete activity's competition attributes (its Attributes: courts, days, rounds,
        /// ...), or null where it has none.
        /// </summary>
        protected abstract IDataTransferObject CompetitionAttributes { get; }

        /// <summary>
        /// The competition attributes, the discipline header's title, and the activity's teams with
        /// their sportsmen as their dialogs edited them are written with the activity, before its save
        /// reads its data back. Only the edited teams and sportsmen are written: a sportsman in two
        /// activities is one row, which the other activity's unedited copy must not write back.
        /// </summary>
        public override void Save()
        {
            Document.DB.SaveAttributes(CompetitionAttributeTable, Activity.Id.Value, CompetitionAttributes);
            Document.DB.SetAttribute(CompetitionAttributeTable, Activity.Id.Value, DisciplineTitleAttribute, SportDisciplineTitle);
            Document.DB.ExecuteTransaction(transaction =>
            {
                foreach (var team in Teams.Where(t => t.Id != null))
                {
                    if (team.IsModified)
                        Document.DB.UpdateTeam(team);
                    foreach (var sportsman in team.Sportsmans.Where(sp => sp.Id != null && sp.IsModified))
                        Document.DB.UpdateSportsman(sportsman);
                }
            });
            base.Save();
        }

        /// <summary>
        /// The competition attribute that keeps the discipline header's title.
        /// </summary>
        private const string DisciplineTitleAttribute = "discipline_title";

        protected override void CollectData(CompetitionObject comp)
        {
            base.CollectData(comp);

            comp.Teams = new List<TeamObject>();
            foreach (var team in Teams)
            {
                var teamObject = new TeamObject();
                teamObject.Assign(team);
                comp.Teams.Add(teamObject);
            }
        }

        /// <summary>
        /// The activity's teams are read after its disciplines, so the activity's own data
        /// (OnRefresh) finds them.
        /// </summary>
        protected override void LoadData(SQLiteDB db)
        {
            base.LoadData(db);

            db.LoadAttributes(CompetitionAttributeTable, Activity.Id.Value, CompetitionAttributes);
            SportDisciplineTitle = Convert.ToString(db.GetAttribute(CompetitionAttributeTable, Activity.Id.Value, DisciplineTitleAttribute));
            var teams = db.GetTeamModels<TEAMATTR, SPATTR>(Activity.Id.Value);
            foreach (var team in Teams)
            {
                team.Modified -= Team_Modified;
            }
            Fill(Teams, teams);
        }
    }
}
