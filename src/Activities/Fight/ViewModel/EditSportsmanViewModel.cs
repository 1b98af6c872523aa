using System;
using System.Linq;
using System.Windows.Data;
using GaldeDex.DataStorage;
using GaldeDex.MVVM;
using GaldeDex.DataObjects;
using GaldeDex.DataObjects.Model;
using System.ComponentModel;

namespace GaldeDex.Activities.Fight.ViewModel
{
    /// <summary>
    /// Edit dialog for one sportsman. Filters the discipline list by the active age, or else the
    /// team's age, and enables submit once age, name and weight are set.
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

        public IAgeModel ActiveAgeItemModel { get; set; }
        public GaldeDex.Activities.Generic.ViewModel.SingleActivityViewModel ParentViewModel { get; private set; }

        private string OriginalTitle { get; set; }
        public bool ReadOnly { get; set; }

        public AnyBindingProxy<IDisciplineModel> SportDisciplineItemProxy { get; set; }
        public ListCollectionView SportDisciplineItemsView { get; set; }
        public ITeamModel<TeamAttributeModel, SportsmanAttributeModel> Team { get; set; }

        private void OnActiveAgeItemModelChanged(IAgeModel oldActiveAgeItemModel)
        {
            RaisePropertyChanged(PropertyName.GetPropertyName(this, (vm) => vm.Title));
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            if (SportDisciplineItemProxy != null)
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
        /// item or the target age is null. Otherwise the discipline is kept only if the matched age
        /// group has a weight class with a male or female value of zero or more.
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
                    TeamAttributeModel teamAttrObject = null;

                    // An explicitly set ActiveAgeItemModel takes precedence. The team's age is
                    // consulted only when it is null.
                    if (ActiveAgeItemModel == null)
                    {
                        if (Team != null) teamAttrObject = Team.GetAttribute();
                        targetObject = (teamAttrObject == null) ? (targetObject) : (teamAttrObject.Age);
                    }

                    if (targetObject != null)
                    {
                        DisciplineAgeModel currentTargetObject = null;

                        // Attribute wrappers are unwrapped to the age of their underlying model.
                        // If that model is null, the wrapper itself stays the target and is
                        // compared as is.
                        if (targetObject is SportsmanAttributeModel)
                        {
                            SportsmanAttributeModel targetAttrObject = targetObject as SportsmanAttributeModel;

                            if (targetAttrObject.Model != null)
                            {
                                targetObject = targetAttrObject.Model.Age;
                            }
                        }

                        if (targetObject is TeamAttributeModel)
                        {
                            TeamAttributeModel targetAttrObject = targetObject as TeamAttributeModel;

                            if (targetAttrObject.Model != null)
                            {
                                targetObject = targetAttrObject.Model.Age;
                            }
                        }

                        // An age that is already a DisciplineAgeModel is used directly, and the
                        // discipline's own AgeList is not searched.
                        if (targetObject is DisciplineAgeModel)
                        {
                            currentTargetObject = targetObject as DisciplineAgeModel;
                        }
                        else if (item.AgeList != null)
                        {
                            // The order matters: first an exact match, then the first group
                            // comparing at or above the target, then the first at or below.
                            // Reordering these picks a different group whenever no exact match
                            // exists.
                            if (currentTargetObject == null) currentTargetObject = item.AgeList.FirstOrDefault(x => targetObject.CompareTo(x) == 0);

                            if (currentTargetObject == null) currentTargetObject = item.AgeList.FirstOrDefault(x => targetObject.CompareTo(x) <= 0);

                            if (currentTargetObject == null) currentTargetObject = item.AgeList.FirstOrDefault(x => targetObject.CompareTo(x) >= 0);
                        }

                        // An empty or null WeightList hides the discipline, just as a missing age
                        // group does.
                        result = currentTargetObject != null && currentTargetObject.WeightList != null && currentTargetObject.WeightList.Where(item_ => (item_.MaleValue >= 0 || item_.FemaleValue >= 0)).Count() > 0;
                    }
                }
            }

            return result;
        }

        private void OnTeamChanged(ITeamModel<TeamAttributeModel, SportsmanAttributeModel> oldTeam)
        {
        }

        private void SportDisciplineItemProxy_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change of the proxy's Value re-runs the filter, so the visible disciplines follow
            // the selection.
            if (e.PropertyName == PropertyName.GetPropertyName(SportDisciplineItemProxy, (vm) => vm.Value))
            {
                if (SportDisciplineItemsView != null)
                {
                    SportDisciplineItemsView.Refresh();
                }
            }
        }

        private void Sportsman_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Age, discipline and weight changes re-query CanApply so the submit button tracks the
            // required fields.
            if (e.PropertyName == PropertyName.GetPropertyName((ISportsmanModel)null, (vm) => vm.Age))
            {
                if (Model != null)
                {
                    if (SubmitCommand != null) SubmitCommand.RaiseCanExecuteChanged();
                }
            }
            else if (e.PropertyName == PropertyName.GetPropertyName((ISportsmanModel)null, (vm) => vm.SportDiscipline))
            {
                if (Model != null)
                {
                    if (SubmitCommand != null) SubmitCommand.RaiseCanExecuteChanged();
                }
                // A change of discipline also refreshes the view, because the filter result
                // depends on the current item set.
                if (SportDisciplineItemsView != null)
                {
                    SportDisciplineItemsView.Refresh();
                }
            }
            else if (e.PropertyName == PropertyName.GetPropertyName((ISportsmanModel)null, (vm) => vm.Weight))
            {
                if (Model != null)
                {
                    if (SubmitCommand != null) SubmitCommand.RaiseCanExecuteChanged();
                }
            }
        }

        private void Team_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The team raises the same Age property name as a sportsman. That change alters the
            // fallback age used by the filter.
            if (e.PropertyName == PropertyName.GetPropertyName((ISportsmanModel)null, (vm) => vm.Age))
            {
                if (SportDisciplineItemsView != null)
                {
                    SportDisciplineItemsView.Refresh();
                }
            }
        }

        private void BuildTitle()
        {
            // TestString is called twice. When it returns null the title is empty; otherwise a
            // trailing space is appended.
            Title = ((Model.TestString(Model.FullName, Model.Name) != null) ? (Model.TestString(Model.FullName, Model.Name) + " ") : (string.Empty));
        }

        #region Base class overriding

        protected override bool CanApply()
        {
            bool retValue = false;

            if (retValue == false)
            {
                // Saving requires age, name and weight all to be non-empty.
                if (Model.NotEmpty(Model.Age, Model.Name, Model.Weight))
                {
                    retValue = true;
                }
            }

            return retValue;
        }

        /// <summary>
        /// The view must exist and have its filter set before the model handler is attached,
        /// because that handler calls Refresh on it.
        /// </summary>
        protected override void InternalInitialize()
        {
            SportDisciplineItemsView = new ListCollectionView(AppModel.Instance.SportDisciplineList);
            SportDisciplineItemsView.Filter = OnFilterSportDisciplineItems;

            SportDisciplineItemProxy = new AnyBindingProxy<IDisciplineModel>();
            SportDisciplineItemProxy.PropertyChanged += SportDisciplineItemProxy_PropertyChanged;

            // This subscription is not removed in OnDestroy, unlike the proxy and team handlers.
            Model.PropertyChanged += Sportsman_PropertyChanged;
        }

        #endregion

    }
}
