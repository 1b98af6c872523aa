using System;
using System.Linq;
using System.Windows.Data;
using GaldeDex.MVVM;
using GaldeDex.DataObjects;
using GaldeDex.DataObjects.Model;
using System.ComponentModel;
using DevExpress.Mvvm;
using GaldeDex.Activities.Generic.ViewModel;

namespace GaldeDex.Activities.Fight.ViewModel
{
    /// <summary>
    /// Edit dialog for one sportsman. Filters the discipline list by the active age, and enables
    /// submit once the name and birth date are set; Apply writes the edited entry back.
    /// </summary>
    public class EditSportsmanViewModel : GaldeDex.ViewModel.EditDialogViewModel
    {
        private string titleText;

        public EditSportsmanViewModel()
        {
            Init();
        }

        private void Init()
        {
        }

        public IAgeModel ActiveAgeItemModel
        {
            get { return GetValue(() => ActiveAgeItemModel); }
            set { SetValue(value, () => ActiveAgeItemModel, OnActiveAgeItemModelChanged); }
        }
        public GaldeDex.Activities.Generic.ViewModel.SingleActivityViewModel ParentViewModel { get; private set; }

        private string OriginalTitle { get; set; }
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Made on first use by the view; a change of its value re-runs the discipline filter.
        /// </summary>
        public AnyBindingProxy<IDisciplineModel> SportDisciplineItemProxy
        {
            get
            {
                if (GetValue(() => SportDisciplineItemProxy) == null)
                {
                    SportDisciplineItemProxy = new AnyBindingProxy<IDisciplineModel>();
                    SportDisciplineItemProxy.PropertyChanged += SportDisciplineItemProxy_PropertyChanged;
                }
                return GetValue(() => SportDisciplineItemProxy);
            }
            set { SetValue(value, () => SportDisciplineItemProxy); }
        }

        /// <summary>
        /// The activity's disciplines as the filter lets them through, made on first use by the view.
        /// </summary>
        public ListCollectionView SportDisciplineItemsView
        {
            get { return GetValue(() => SportDisciplineItemsView) ?? (SportDisciplineItemsView = new ListCollectionView(ParentViewModel.SportDisciplineItems) { Filter = OnFilterSportDisciplineItems }); }
            set { SetValue(value, () => SportDisciplineItemsView); }
        }

        /// <summary>
        /// The copy of the entry that the dialog edits; the entry itself is the parameter.
        /// </summary>
        public ITeamModel<TeamAttributeModel, SportsmanAttributeModel> Team
        {
            get { return GetValue(() => Team); }
            set { SetValue(value, () => Team, OnTeamChanged); }
        }

        /// <summary>
        /// The sportsman of the entry the dialog shows: the one set, or else the entry's first. It
        /// is set before Team, whose change subscribes to that sportsman's edits.
        /// </summary>
        public ISportsmanModel<SportsmanAttributeModel> Model
        {
            get { return GetValue(() => Model) ?? Team?.Sportsmans.FirstOrDefault(); }
            set { SetValue(value, () => Model); }
        }

        private void OnActiveAgeItemModelChanged(IAgeModel oldActiveAgeItemModel)
        {
            RaisePropertyChanged(ExpressionUtils.GetPropertyName<EditSportsmanViewModel>(vm => vm.Title));
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            if (GetValue(() => SportDisciplineItemProxy) != null)
            {
                SportDisciplineItemProxy.PropertyChanged -= SportDisciplineItemProxy_PropertyChanged;
            }
            if (Team != null)
            {
                Team.PropertyChanged -= Team_PropertyChanged;
            }
        }

        /// <summary>
        /// Filter for the discipline view. Returns true, so nothing is hidden, while Model, the
        /// item, the target age or the discipline's age is null. Otherwise the discipline is kept
        /// only for the active age.
        /// </summary>
        private bool OnFilterSportDisciplineItems(object obj)
        {
            bool result = true;

            if (Model != null)
            {
                IDisciplineModel item = obj as IDisciplineModel;

                if (item != null)
                {
                    IAgeModel targetObject = ActiveAgeItemModel;

                    if (targetObject != null && item.AgeModel != null)
                    {
                        result = item.AgeModel == targetObject;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The handlers move to the new entry and its sportsman, and the title follows it.
        /// </summary>
        private void OnTeamChanged(ITeamModel<TeamAttributeModel, SportsmanAttributeModel> oldTeam)
        {
            if (oldTeam != null)
            {
                oldTeam.PropertyChanged -= Team_PropertyChanged;
                if (oldTeam.Sportsmans.FirstOrDefault() != null)
                    oldTeam.Sportsmans.First().PropertyChanged -= Sportsman_PropertyChanged;
            }
            if (Team != null)
            {
                Team.PropertyChanged += Team_PropertyChanged;
                if (Model != null)
                {
                    Model.PropertyChanged += Sportsman_PropertyChanged;
                    BuildTitle();
                }
            }
        }

        private void SportDisciplineItemProxy_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change of the proxy's Data re-runs the filter, so the visible disciplines follow
            // the selection.
            if (e.PropertyName == "Data")
            {
                if (SportDisciplineItemsView != null)
                {
                    SportDisciplineItemsView.Refresh();
                }
            }
        }

        private void Sportsman_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Name and birth date changes re-query CanApply so the submit button tracks the
            // required fields, and the title follows the name.
            if (e.PropertyName == ExpressionUtils.GetPropertyName<ISportsmanModel>(vm => vm.Birthdate))
            {
                if (Model != null)
                {
                    RaiseCanExecuteChanged(ApplyCommand as IDelegateCommand);
                }
            }
            else if (e.PropertyName == ExpressionUtils.GetPropertyName<ISportsmanModel>(vm => vm.Surname) || e.PropertyName == ExpressionUtils.GetPropertyName<ISportsmanModel>(vm => vm.Firstname))
            {
                if (Model != null)
                {
                    RaiseCanExecuteChanged(ApplyCommand as IDelegateCommand);
                    BuildTitle();
                }
            }
        }

        private void Team_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change of the entry's name alters the title.
            if (e.PropertyName == ExpressionUtils.GetPropertyName<ITeamModel>(vm => vm.Name))
            {
                BuildTitle();
            }
        }

        private void BuildTitle()
        {
            // An empty name gives an empty title; otherwise a trailing space is appended.
            titleText = string.Join(" ", new[] { Model.Surname, Model.Firstname, Model.Lastname }.Where(t => !string.IsNullOrEmpty(t)));
            Title = string.IsNullOrEmpty(titleText) ? string.Empty : titleText + " ";
        }

        #region Base class overriding

        protected override bool CanApply()
        {
            bool retValue = false;

            if (retValue == false)
            {
                // Saving requires surname, first name and birth date all to be non-empty.
                if (Model != null && !ReadOnly && !string.IsNullOrEmpty(Model.Surname) && !string.IsNullOrEmpty(Model.Firstname) && Model.Birthdate.HasValue)
                {
                    retValue = true;
                }
            }

            return retValue;
        }

        /// <summary>
        /// The edited copy is written back to the entry, and the activity is marked changed.
        /// </summary>
        protected override void Apply()
        {
            var original = (ITeamModel<TeamAttributeModel, SportsmanAttributeModel>)((ISupportParameter)this).Parameter;
            original.Assign(Team);
            IsModified = true;
            Close();
        }

        protected override void InternalInitialize()
        {
            ParentViewModel = ParentUntil<SingleActivityViewModel>();
        }

        #endregion

    }
}
