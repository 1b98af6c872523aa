/*
 * Keeps an observable list of attempt models for a team activity, loads it from and saves it to
 * the document's database, and builds the directory menu for age categories, sport disciplines and
 * win reasons. Setting Attempts unhooks the old collection and its items and hooks the new ones,
 * so adding, removing or editing an attempt raises the view model's Modified notification.
 * LoadAttempts reads the rows for the current activity, links each one to its discipline and team,
 * orders them by Num and replaces Attempts. SaveAttempts writes Attempts back against the same
 * selection. ClearCollections unhooks and detaches every attempt before the base class clears its
 * own collections.
 */
namespace GaldeDex.Activities.Generic.ViewModel
{
    using DevExpress.Mvvm;
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using GaldeDex.Activities.Generic.MVVM;
    using GaldeDex.Data;
    using GaldeDex.DataObjects.Json.Put;
    using GaldeDex.DataObjects.Model;
    using GaldeDex.Helpers;
    using GaldeDex.Model;
    using GaldeDex.MVVM;
    using GaldeDex.Properties;

    public abstract class AttemptActivityViewModelBase<TEAMATTR, SPATTR> : TeamActivityViewModel<TEAMATTR, SPATTR>, IWinReasonModelProvider
        where TEAMATTR : class, IAttributeModel<TEAMATTR>, new()
        where SPATTR : class, IAttributeModel<SPATTR>, new()
    {
        #region constructor & init

        public AttemptActivityViewModelBase()
        {
            // Init runs from the constructor and assigns through the setter, so OnAttemptsChanged
            // hooks the empty collection straight away.
            Init();
        }

        private void Init()
        {
            Attempts = new ObservableCollection<IAttemptModel>();
        }

        #endregion constructor & init

        #region properties

        public ObservableCollection<IAttemptModel> Attempts
        {
            get { return GetProperty(() => Attempts); }
            set
            {
                // The change callback gets the previous collection, which lets handlers move from
                // the old collection to the new one in a single place.
                SetProperty(() => Attempts, value,
                    OnAttemptsChanged);
            }
        }

        #endregion properties

        #region handlers

        private void Attempts_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // A Reset, such as the one Clear raises, carries no item lists and does not mark the
            // activity as modified; other actions do.
            if (e.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                RaiseModified();
            }

            // Remove and Replace fill OldItems. Unhooking those models stops a removed attempt
            // from still raising Modified here.
            if (e.OldItems != null && e.OldItems.Count > 0)
            {
                foreach (IAttemptModel model in e.OldItems)
                {
                    model.Modified -= Attempt_Modified;
                    model.PropertyChanged -= Attempt_PropertyChanged;
                }
            }

            // Add and Replace fill NewItems, so every attempt that enters the list is hooked the
            // same way as in OnAttemptsChanged.
            if (e.NewItems != null && e.NewItems.Count > 0)
            {
                foreach (IAttemptModel model in e.NewItems)
                {
                    model.Modified += Attempt_Modified;
                    model.PropertyChanged += Attempt_PropertyChanged;
                }
            }
        }

        private void Attempt_Modified(object sender, EventArgs e)
        {
            RaiseModified();
        }

        private void Attempt_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The old collection and its items are unhooked first so that no attempt stays subscribed
        /// twice. Then the new collection and each of its current items are hooked.
        /// </summary>
        private void OnAttemptsChanged(ObservableCollection<IAttemptModel> oldAttempts)
        {
            if (oldAttempts != null)
            {
                foreach (IAttemptModel model in oldAttempts)
                {
                    model.Modified -= Attempt_Modified;
                    model.PropertyChanged -= Attempt_PropertyChanged;
                }

                oldAttempts.CollectionChanged -= Attempts_CollectionChanged;
            }

            var value = Attempts;
            if (value != null)
            {
                value.CollectionChanged += Attempts_CollectionChanged;
                foreach (IAttemptModel model in value)
                {
                    model.Modified += Attempt_Modified;
                    model.PropertyChanged += Attempt_PropertyChanged;
                }
            }
        }

        #endregion handlers

        #region protected

        /// <summary>
        /// Each attempt is unhooked and detached, and the collection handler is removed before
        /// Clear. This way clearing raises none of this class's handlers. The emptied collection
        /// keeps the same instance and stays unhooked.
        /// </summary>
        protected override void ClearCollections()
        {
            foreach (IAttemptModel model in Attempts)
            {
                model.Modified -= Attempt_Modified;
                model.PropertyChanged -= Attempt_PropertyChanged;
                model.Detach();
            }

            Attempts.CollectionChanged -= Attempts_CollectionChanged;

            base.ClearCollections();

            Attempts.Clear();
        }

        protected override ActivityObject CreateActivityObject()
        {
            return new FightActivityObject();
        }

        /// <summary>
        /// Attempt activities create no dictionary object.
        /// </summary>
        protected override DictionaryObject CreateDictionaryObject()
        {
            return null;
        }

        #endregion protected

        #region directories

        /// <summary>
        /// Rebuilds Directories with three entries. Each command creates a directory dialog, sets
        /// this view model as its parent, wires a delete check, initializes it and shows it through
        /// a window service looked up by name.
        /// </summary>
        protected override void InitializeDirectories()
        {
            if (Directories.IsNullOrEmpty() == false)
            {
                Directories.Clear();
            }

            var ageItem = new MenuItemModel()
            {
                Header = Resources.AgeCategories,
                ItemCommand = new DelegateCommand(() =>
                {
                    var dialogService = new AgeDirectoryViewModel
                    {
                        Title = Resources.AgeCategories,
                    };
                    GaldeDex.MVVM.ViewModelExtensions.SetParentViewModel(dialogService, this);

                    // Before age categories are deleted, any team that uses an affected discipline
                    // is listed for confirmation. Answering No sets e.Cancel and keeps the
                    // categories.
                    dialogService.CancelDelete += (s, e) =>
                    {
                        // Affected disciplines are those whose AgeModel is one of the categories
                        // being deleted. For example, deleting age A, used by discipline D, which
                        // team T has, prompts with T.
                        var disciplines = SportDisciplineItems.Where(d => e.Items.Any(a => d.AgeModel == a));
                        // Both queries are lazy and run at Any and again at ToList, so the team
                        // list is built from the current state each time.
                        var teams = Teams.Where(t => t.TeamDisciplines.Any(td => disciplines.Contains(td.Discipline)));

                        if (teams.Any())
                        {
                            if (MessageBoxService.Show(
                                    TextUtils.FormatTeams(Resources.FormatAreYouSureYouWantToRemoveAgesForTeams, teams.ToList()),
                                    Resources.ConfirmDeletion,
                                    MessageBoxButton.YesNo,
                                    MessageBoxImage.Warning) == MessageBoxResult.No)
                            {
                                e.Cancel = true;
                                return;
                            }
                        }
                    };

                    dialogService.Initialize();
                    GetService<IWindowService>("ageDirectoryDialog").Show(dialogService);
                })
            };

            var sportDisciplineItem = new MenuItemModel()
            {
                Header = Resources.SportDisciplines,
                ItemCommand = new DelegateCommand(() =>
                {
                    var dialogService = new SportDisciplineDirectoryViewModel
                    {
                        Title = $"{Resources.SportDisciplines} - {SportDisciplineTitle}",
                    };
                    GaldeDex.MVVM.ViewModelExtensions.SetParentViewModel(dialogService, this);

                    dialogService.CancelDelete += (s, e) =>
                    {
                        // Here the affected disciplines are the ones being deleted themselves,
                        // matched by reference through Contains.
                        var disciplines = SportDisciplineItems.Where(d => e.Items.Contains(d));
                        var teams = Teams.Where(t => t.TeamDisciplines.Any(td => disciplines.Contains(td.Discipline)));

                        if (teams.Any())
                        {
                            if (MessageBoxService.Show(
                                    TextUtils.FormatTeams(Resources.FormatAreYouSureYouWantToRemoveDisciplinesForTeams, teams.ToList()),
                                    Resources.ConfirmDeletion,
                                    MessageBoxButton.YesNo,
                                    MessageBoxImage.Warning) == MessageBoxResult.No)
                            {
                                e.Cancel = true;
                                return;
                            }
                        }
                    };

                    dialogService.Initialize();
                    GetService<IWindowService>("sportDisciplineDirectoryDialog").Show(dialogService);
                })
            };

            var winReasonItem = new MenuItemModel()
            {
                Header = Resources.WinReasons,
                ItemCommand = new DelegateCommand(() =>
                {
                    var dialogService = new WinReasonDirectoryViewModel
                    {
                        Title = Resources.WinReasons,
                    };
                    GaldeDex.MVVM.ViewModelExtensions.SetParentViewModel(dialogService, this);

                    // Win reasons get no team check: e.Cancel is left untouched.
                    dialogService.CancelDelete += (s, e) =>
                    {
                    };

                    dialogService.Initialize();
                    GetService<IWindowService>("winReasonDirectoryDialog").Show(dialogService);
                })
            };

            Directories = new ObservableCollection<IMenuItem>(new IMenuItem[]
            {
                ageItem,
                sportDisciplineItem,
                winReasonItem,
            });
        }

        #endregion directories

        #region helpers

        /// <summary>
        /// Requires Document to implement IDBProvider and Activity.Id to have a value; otherwise
        /// the cast or .Value throws.
        /// </summary>
        protected void LoadAttempts()
        {
            var db = ((IDBProvider)Document).DB;
            var activityId = Activity.Id.Value;
            var attempts = new System.Collections.Generic.List<IAttemptModel>();
            using (var dt = db.SelectAttemptForActivity(activityId))
            {
                foreach (DataRow row in dt.Rows)
                {
                    var id = row.GetInt64(Constants.COLUMN_ATTEMPT_ID_NAME);
                    // Num, Points and IsDone are read with .Value, so a null in any of those
                    // columns throws. The id columns stay nullable.
                    var model = new AttemptModel
                    {
                        Id = id,
                        ExtId = row.GetInt64(Constants.COLUMN_ATTEMPT_EXTID),
                        ActivityId = row.GetInt64(Constants.COLUMN_ATTEMPT_ACTIVITYID),
                        DisciplineId = row.GetInt64(Constants.COLUMN_ATTEMPT_DISCIPLINEID),
                        AttemptId = row.GetInt64(Constants.COLUMN_ATTEMPT_ATTEMPTID),
                        TeamId = row.GetInt64(Constants.COLUMN_ATTEMPT_TEAMID),
                        Num = row.GetInt32(Constants.COLUMN_ATTEMPT_NUM).Value,
                        Points = row.GetDouble(Constants.COLUMN_ATTEMPT_POINTS).Value,
                        IsDone = row.GetBoolean(Constants.COLUMN_ATTEMPT_ISDONE).Value,
                    };
                    // A discipline id with no match in SportDisciplineItems leaves Discipline
                    // null.
                    model.Discipline = SportDisciplineItems.FirstOrDefault(d => d.Id == model.DisciplineId);
                    // Only attempts read from earlier rows can be found, so a row that references
                    // a row further down the table gets null.
                    model.Attempt = model.ActivityId.HasValue ? attempts.FirstOrDefault(a => a.Id == model.AttemptId) : null;
                    if (model.TeamId.HasValue)
                    {
                        // A team id with no match in Teams leaves TeamModel null.
                        var team = Teams.FirstOrDefault(t => t.Id == model.TeamId);
                        model.TeamModel = team;
                    }
                    model.Initialize();

                    attempts.Add(model);
                }
            }

            // OrderBy is stable: rows with Num 3, 1, 1 come out 1, 1, 3, and the two 1s keep their
            // table order.
            var modelItems = attempts.OrderBy(a => a.Num);
            // Assigning a new collection goes through OnAttemptsChanged, which hooks every loaded
            // attempt.
            Attempts = new ObservableCollection<IAttemptModel>(modelItems);
        }

        /// <summary>
        /// Passes the activity's current attempt rows, the attempt id column and Attempts ordered
        /// by Num to AssignUtils.Assign, which does the actual write.
        /// </summary>
        protected void SaveAttempts()
        {
            var db = ((IDBProvider)Document).DB;
            var activityId = Activity.Id.Value;
            // The table is disposed once Assign returns.
            using (var dt = db.SelectAttemptForActivity(activityId))
            {
                AssignUtils.Assign(db, Constants.COLUMN_ATTEMPT_ID_NAME, dt,
                    Attempts,
                    attempts => attempts.OrderBy(a => a.Num));
            }
        }

        #endregion helpers

        #region IWinReasonModelProvider

        /// <summary>
        /// Returns the first win reason flagged IsDefault, or null if none is flagged.
        /// </summary>
        IWinReasonModel IWinReasonModelProvider.ResolveDefaultWinReason()
        {
            return WinReasonItems.FirstOrDefault(item => item.IsDefault);
        }

        #endregion IWinReasonModelProvider
    }
}
