/*
 * Two layered generic team models built on a base TeamModel. The one-parameter layer owns a typed
 * Attributes object and calls OnModified when the attributes or any other team property change.
 * The two-parameter layer adds observable collections of sportsmen and team disciplines, relays
 * their Modified events and keeps a summary title of the disciplines. Each layer hooks its
 * handlers in InternalInitialize and unhooks them in Detach, calling the base first. Clone starts
 * from a JSON copy, copies attributes and child items explicitly, and then initializes the copy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Text;
using GaldeDex.Data;
using DevExpress.Mvvm.Native;
using GaldeDex.Helpers;
using GaldeDex.Model;

namespace GaldeDex.DataObjects.Model
{
    internal class TeamModel<TEAMATTR, SPATTR> : TeamModel<TEAMATTR>, ITeamModel<TEAMATTR, SPATTR>
        where TEAMATTR : class, IAttributeModel<TEAMATTR>, new()
        where SPATTR : class, IAttributeModel<SPATTR>, new()
    {
        /// <summary>
        /// Init runs after the base constructor, so both collections exist before
        /// InternalInitialize hooks them; no handlers are attached here.
        /// </summary>
        public TeamModel() : base() { Init(); }

        private void Init()
        {
            Sportsmans = new ObservableCollection<ISportsmanModel<SPATTR>>();
            TeamDisciplines = new ObservableCollection<ITeamDisciplineModel>();
        }

        ~TeamModel() { }

        /// <summary>
        /// Explicit interface view that presents the same sportsmen as non-generic models through a
        /// lazy Cast, so it reflects the current contents.
        /// </summary>
        IEnumerable<ISportsmanModel> ISportsmanCollection.Sportsmans =>
            Sportsmans.Cast<ISportsmanModel>();

        /// <summary>
        /// Handlers are attached to whichever collection instance is present when
        /// InternalInitialize runs.
        /// </summary>
        public ObservableCollection<ISportsmanModel<SPATTR>> Sportsmans
        {
            get { return GetProperty(() => Sportsmans); }
            set { SetProperty(() => Sportsmans, value); }
        }

        public ObservableCollection<ITeamDisciplineModel> TeamDisciplines
        {
            get { return GetProperty(() => TeamDisciplines); }
            set { SetProperty(() => TeamDisciplines, value); }
        }

        /// <summary>
        /// Written only by UpdateDisciplineTitle; it is null while there are no disciplines.
        /// </summary>
        public string TeamDisciplinesTitle
        {
            get { return GetProperty(() => TeamDisciplinesTitle); }
            private set { SetProperty(() => TeamDisciplinesTitle, value); }
        }

        /// <summary>
        /// Filled once per closed generic type by the static constructor.
        /// </summary>
        private static readonly string TeamDisciplinesPropertyNameInternal;

        public string TeamDisciplinesPropertyName =>            TeamDisciplinesPropertyNameInternal;

        /// <summary>
        /// Only senders that are typed sportsmen mark the team modified.
        /// </summary>
        private void Sportsman_Modified(object sender, EventArgs e)
        {
            var sp = sender as ISportsmanModel<SPATTR>;
            if (sp == null) return;

            OnModified();
        }

        private void Sportsmans_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A Reset does not mark the team modified; every other action (add, remove, replace,
            // move) does.
            if (e.Action != NotifyCollectionChangedAction.Reset) OnModified();

            // Old items are unhooked before new ones are hooked, so a Move, which lists the same
            // item in both, ends with exactly one subscription.
            if (e.OldItems != null && e.OldItems.Count > 0)
                foreach (var item in e.OldItems.Cast<ISportsmanModel<SPATTR>>())
                    item.Modified -= Sportsman_Modified;
            if (e.NewItems != null && e.NewItems.Count > 0)
                foreach (var item in e.NewItems.Cast<ISportsmanModel<SPATTR>>())
                    item.Modified += Sportsman_Modified;
        }

        private void TeamDiscipline_Modified(object sender, EventArgs e)
        {
            var td = sender as ITeamDisciplineModel;
            if (td == null) return;
            OnModified();
        }
        private void TeamDiscipline_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var td = sender as ITeamDisciplineModel;
            if (td == null) return;
            if (td.IsDetached) return;
            // Only a change of the discipline's title rebuilds the summary; detached disciplines
            // are ignored.
            if (e.PropertyName == td.DisciplineTitlePropertyName) UpdateDisciplineTitle();
        }
        private void TeamDisciplines_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action != NotifyCollectionChangedAction.Reset) OnModified();

            if (e.OldItems != null && e.OldItems.Count > 0)
                foreach (var item in e.OldItems.Cast<ITeamDisciplineModel>())
                {
                    item.Modified -= TeamDiscipline_Modified;
                    item.PropertyChanged -= TeamDiscipline_PropertyChanged;
                }
            if (e.NewItems != null && e.NewItems.Count > 0)
                foreach (var item in e.NewItems.Cast<ITeamDisciplineModel>())
                {
                    item.Modified += TeamDiscipline_Modified;
                    item.PropertyChanged += TeamDiscipline_PropertyChanged;
                }

            // The title is rebuilt after every collection change, Reset included.
            UpdateDisciplineTitle();
        }


        /// <summary>
        /// Reverses InternalInitialize: base first, then each child is unhooked and detached, and
        /// finally the collections themselves stop being observed.
        /// </summary>
        public override void Detach()
        {
            base.Detach();
            foreach (var item in Sportsmans)
            {
                item.Modified -= Sportsman_Modified;
                item.Detach();
            }

            Sportsmans.CollectionChanged -= Sportsmans_CollectionChanged;
            foreach (var td in TeamDisciplines)
            {
                td.Modified -= TeamDiscipline_Modified;
                td.PropertyChanged -= TeamDiscipline_PropertyChanged;
                td.Detach();
            }

            TeamDisciplines.CollectionChanged -= TeamDisciplines_CollectionChanged;
        }

        /// <summary>
        /// Existing sportsmen are hooked here; ones added later are hooked by
        /// Sportsmans_CollectionChanged.
        /// </summary>
        protected override void InternalInitialize()
        {
            base.InternalInitialize();

            foreach (var sp in Sportsmans) sp.Modified += Sportsman_Modified;
            Sportsmans.CollectionChanged += Sportsmans_CollectionChanged;
            // Modified and PropertyChanged are hooked here on existing disciplines; later ones are
            // hooked when they arrive through a collection change.
            foreach (var td in TeamDisciplines)
            {
                td.Modified += TeamDiscipline_Modified;
                td.PropertyChanged += TeamDiscipline_PropertyChanged;
            }
            TeamDisciplines.CollectionChanged += TeamDisciplines_CollectionChanged;
            UpdateDisciplineTitle();
        }

        /// <summary>
        /// Two disciplines titled A and B give "##2##   : A, B": the count header, then " : "
        /// before the first title and ", " before each later one.
        /// </summary>
        private void UpdateDisciplineTitle()
        {
            if (TeamDisciplines.IsNullOrEmpty())
            {
                TeamDisciplinesTitle = null;
                return;
            }
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("##{0}##  ", TeamDisciplines.Count);
            string delimiter = " : ";
            TeamDisciplines.ForEach(td =>
            {
                sb.Append(delimiter);
                sb.Append(td.DisciplineTitle);
                delimiter = ", ";
            });
            TeamDisciplinesTitle = sb.ToString();

        }

        /// <summary>
        /// Chains through the one-parameter Assign, which covers the base fields and attributes,
        /// then copies both child collections from the source model.
        /// </summary>
        void IAssignable<ITeamModel<TEAMATTR, SPATTR>>.Assign(ITeamModel<TEAMATTR, SPATTR> model)
        {
            ((IAssignable<ITeamModel<TEAMATTR>>)this).Assign(model);
            Sportsmans.Assign(model.Sportsmans);
            TeamDisciplines.Assign(model.TeamDisciplines);
        }
        /// <summary>
        /// The non-generic Clone routes to the typed clone below.
        /// </summary>
        object ICloneable.Clone() => ((ICloneable<ITeamModel<TEAMATTR, SPATTR>>)this).Clone();
        ITeamModel<TEAMATTR, SPATTR> ICloneable<ITeamModel<TEAMATTR, SPATTR>>.Clone()
        {
            try
            {
                // The JSON copy is completed by hand: attributes are assigned, and each sportsman
                // and discipline is cloned and appended. Initialize runs last so the
                // InternalInitialize hooks cover the copied children.
                TeamModel<TEAMATTR, SPATTR> clone = ObjectUtils.CloneJson(this);
                clone.Attributes.Assign(Attributes);
                // The cast selects the typed Clone of the sportsman, so the result fits the typed
                // collection.
                Sportsmans.ForEach(sp => clone.Sportsmans.Add(((ICloneable<ISportsmanModel<SPATTR>>)sp).Clone()));
                TeamDisciplines.ForEach(sp => clone.TeamDisciplines.Add(sp.Clone()));
                clone.Initialize();
                return clone;
            }
            catch { throw; }
        }

        /// <summary>
        /// Builds the expression this =&gt; this.TeamDisciplines from the getter method and asks
        /// ExpressionUtils for its property name; it runs once per closed generic type.
        /// </summary>
        static TeamModel()
        {
            var par = Expression.Parameter(typeof(TeamModel<TEAMATTR, SPATTR>), "this");
            TeamDisciplinesPropertyNameInternal =
                ExpressionUtils.GetPropertyName<TeamModel<TEAMATTR, SPATTR>>(
                    Expression.Lambda<Func<TeamModel<TEAMATTR, SPATTR>, object>>(
                        Expression.Property(par,
                                            typeof(TeamModel<TEAMATTR, SPATTR>).GetMethod(
                                            "get_TeamDisciplines")),
                        par));
        }
    }

    internal class TeamModel<TEAMATTR> : TeamModel, ITeamModel<TEAMATTR>
        where TEAMATTR : class, IAttributeModel<TEAMATTR>, new()
    {
        /// <summary>
        /// Init runs after the base constructor, so Attributes is never null once construction
        /// ends.
        /// </summary>
        public TeamModel() : base() { Init(); }

        private void Init()
        {
            Attributes = new TEAMATTR();
        }

        ~TeamModel() { }

        [DataMember]
        public TEAMATTR Attributes
        {
            get { return GetProperty(() => Attributes); }
            // SetProperty passes the previous value to OnAttributesChanges, which detaches the
            // replaced attributes object.
            set { SetProperty(() => Attributes, value, OnAttributesChanges); }
        }

        private static readonly string AttributesPropertyNameInternal;

        public string AttributesPropertyName => AttributesPropertyNameInternal;

        /// <summary>
        /// Changes inside the attributes object reach the team through this handler rather than
        /// through PropertyChanged.
        /// </summary>
        private void Attributes_Modified(object sender, EventArgs e)
        {
            OnModified();
        }
        private void OnAttributesChanges(TEAMATTR oldAttributes)
        {
            if (oldAttributes != null) oldAttributes.Detach();
        }

        /// <summary>
        /// Listens to the model's own PropertyChanged: any property change except Attributes and
        /// the state flags marks the team modified.
        /// </summary>
        private void TeamModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var t = sender as ITeamModel<TEAMATTR>;
            if (t == null) return;
            if (t.IsDetached) return;
            if (e.PropertyName == t.AttributesPropertyName) return;
            // The model's own modified and initialized states are no change.
            if (e.PropertyName == nameof(IsModified) || e.PropertyName == nameof(IsInitialized) || e.PropertyName == nameof(SupressModified)) return;

            OnModified();
        }


        /// <summary>
        /// Base detach first, then the self-subscription and the attributes hook are removed and
        /// the attributes are detached.
        /// </summary>
        public override void Detach()
        {
            base.Detach();
            PropertyChanged -= TeamModel_PropertyChanged;
            Attributes.Modified -= Attributes_Modified;
            Attributes.Detach();
        }

        /// <summary>
        /// Hooks self-notification and the attributes' Modified event, then initializes the
        /// attributes object.
        /// </summary>
        protected override void InternalInitialize()
        {
            base.InternalInitialize();

            PropertyChanged += TeamModel_PropertyChanged;
            Attributes.Modified += Attributes_Modified;
            Attributes.Initialize();
        }

        /// <summary>
        /// Chains through the non-generic Assign before copying the attributes' contents into the
        /// existing Attributes instance.
        /// </summary>
        void IAssignable<ITeamModel<TEAMATTR>>.Assign(ITeamModel<TEAMATTR> model)
        {
            ((IAssignable<ITeamModel>)this).Assign(model);
            Attributes.Assign(model.Attributes);
        }

        object ICloneable.Clone() => ((ICloneable<ITeamModel<TEAMATTR>>)this).Clone();
        /// <summary>
        /// After the JSON copy, the attributes are assigned from this model and the clone is
        /// initialized so its hooks are live.
        /// </summary>
        ITeamModel<TEAMATTR> ICloneable<ITeamModel<TEAMATTR>>.Clone()
        {
            try
            {
                TeamModel<TEAMATTR> clone = ObjectUtils.CloneJson(this);
                clone.Attributes.Assign(Attributes);
                clone.Initialize();
                return clone;
            }
            catch { throw; }
        }

        /// <summary>
        /// Resolves the Attributes property name once per closed type from the expression this
        /// =&gt; this.Attributes.
        /// </summary>
        static TeamModel()
        {
            var par = Expression.Parameter(typeof(TeamModel<TEAMATTR>), "this");
            AttributesPropertyNameInternal =
                ExpressionUtils.GetPropertyName<TeamModel<TEAMATTR>>(
                    Expression.Lambda<Func<TeamModel<TEAMATTR>, object>>(
                        Expression.Property(par,
                                            typeof(TeamModel<TEAMATTR>).GetMethod(
                                            "get_Attributes")), 
                        par));
        }
    }
}
