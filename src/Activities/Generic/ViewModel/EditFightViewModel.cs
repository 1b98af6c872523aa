using System;
using System.Linq;
using System.Windows.Input;
using GaldeDex.DataObjects.Model;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Data;
using GaldeDex.Model;
using System.Windows;
using GaldeDex.ViewModel;
using DevExpress.Mvvm;

namespace GaldeDex.Activities.Generic.ViewModel
{
    /// <summary>
    /// Edits one fight: corner scores, clearing, and the winner and win reason, plus corner
    /// colours. Gray means no highlight.
    /// </summary>
    public class EditFightViewModel : EditDialogViewModel
    {
        private const string DEFAULT_COLOR = "Gray";

        /// <summary>
        /// The name is computed once so that property change notifications can be compared without
        /// repeating the string.
        /// </summary>
        private static readonly string FightPropertyNameInternal = ExpressionUtils
            .GetPropertyName((EditFightViewModel x) => x.Fight);

        public EditFightViewModel()
        {
            Init();
        }

        private void Init()
        {
            ColorBlue = DEFAULT_COLOR;
            ColorRed = DEFAULT_COLOR;

            ChangeBlueScoreCommand = new DelegateCommand<object>(ChangeBlueScore, CanChangeBlueScore);
            ChangeRedScoreCommand = new DelegateCommand<object>(ChangeRedScore, CanChangeRedScore);
            ClearCommand = new DelegateCommand(Clear, CanClear);
            SetWinnerCommand = new DelegateCommand<object>(SetWinner, CanSetWinner);

            var inputs = new InputBindingCollection();

            InputBindings = inputs;
        }

        public ICommand ChangeBlueScoreCommand { get; set; }
        public ICommand ChangeRedScoreCommand { get; set; }
        public ICommand ClearCommand { get; set; }
        public ICommand SetWinnerCommand { get; set; }
        public string ColorBlue { get; set; }
        public string ColorRed { get; set; }
        public IFightModel Fight { get; set; }
        public InputBindingCollection InputBindings { get; set; }
        public bool InvertColors { get; set; }
        public bool IsEditable { get; set; }
        public IWinReasonModelProvider ParentViewModel { get; private set; }
        public string WinnerColor { get; set; }
        public ListCollectionView WinReasonItemsView { get; set; }

        private void Fight_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only this property's notification rebuilds the title, colours and win-reason filter.
            if (e.PropertyName != FightPropertyNameInternal)
                return;

            var fight = (IFightModel)sender;
            BuildTitle();
            UpdateWinnerInfo();

            // DataTable.Select filter expressions built from the fight's mat id and mat number.
            var province = ParentViewModel.Took.Select("TournamentMatProvinceId = " + fight.TournamentMatId);
            var areas = ParentViewModel.UnionDbTournamentsDataset.Ring.Select("RingNum = " + fight.TournamentMat);

            // Colours and the filter change only when both rows are found; otherwise the previous
            // ones remain.
            if ((province != null) && (province.Length > 0) && (areas != null) && (areas.Length > 0))
            {
                ColorBlue = (string)province[0]["TournamentMatProvinceTwBlueLocationType"];
                ColorRed = (string)province[0]["TournamentMatProvinceTwRedLocationType"];

                WinReasonItemsView.Filter = (obj) =>
                    {
                        var item = (IWinReasonModel)obj;

                        // When IsElectronical is DBNull, only the match type filters. isGold true
                        // maps to MatchType 0 and false to 1.
                        if (areas[0]["IsElectronical"] != DBNull.Value)
                            return ((bool)areas[0]["IsElectronical"] == item.IsElectronic) &&
                                   (item.MatchType == ((bool)province[0]["isGold"] ? 0 : 1));

                        return item.MatchType == ((bool)province[0]["isGold"] ? 0 : 1);
                    };
            }
        }

        public override void OnDestroy()
        {
            if (Fight != null)
                Fight.PropertyChanged -= Fight_PropertyChanged;
        }

        private void OnFightChanged(IFightModel oldFight)
        {
            // The old fight is unsubscribed so it no longer drives this dialog.
            if (oldFight != null)
                oldFight.PropertyChanged -= Fight_PropertyChanged;
            if (Fight != null)
            {
                Fight.PropertyChanged += Fight_PropertyChanged;
                // The handler is called directly so that a newly assigned fight sets up its title,
                // colours and filter immediately, without waiting for a change.
                Fight_PropertyChanged(Fight,
                    new PropertyChangedEventArgs(FightPropertyNameInternal));

                UpdateWinnerInfo();
            }
            else
            {
                ColorBlue = DEFAULT_COLOR;
                ColorRed = DEFAULT_COLOR;
                Title = EditFightResources.EmptyTitle;
            }
        }

        private void BuildTitle()
        {
            var blue = "-";
            var red = "-";
            var fight = Fight;

            if (fight != null)
            {
                if (fight.BlueParticipant != null)
                    blue = fight.BlueParticipant.ToString();

                if (fight.RedParticipant != null)
                    red = fight.RedParticipant.ToString();
            }

            Title = string.Format("{0} - {1}", blue, red);
        }

        private bool CanChangeBlueScore(object value)
        {
            return Fight != null;
        }

        private bool CanChangeRedScore(object value)
        {
            return Fight != null;
        }

        private bool CanClear()
        {
            var fight = Fight;

            if (fight == null)
                return false;

            // Clearing is allowed while the fight is unfinished, or when it has no winning
            // participant.
            return !fight.IsFinished || (fight.Participant.Participant == null);
        }

        private bool CanSetWinner(object value)
        {
            var fight = Fight;

            if (fight == null)
                return false;

            if (fight.Participant.Participant == null)
                return false;

            if (value == null)
                return false;

            var _value = value as IWinReasonModel;

            if (_value == null)
                return false;

            // Choosing the reason already recorded on a finished fight is disabled.
            if (fight.IsFinished && (fight.WinReasonModel != null) && fight.WinReasonModel.Equals(_value))
                return false;

            return _value.IsValid(fight);
        }

        private void ChangeBlueScore(object value)
        {
            var fightValue = Fight;

            // With InvertColors, the blue button drives the red corner's score, and the red button
            // does the reverse.
            if (InvertColors)
            {
                fightValue.ChangeRedScoreCommand.Execute(value);
            }
            else
            {
                fightValue.ChangeBlueScoreCommand.Execute(value);
            }
        }

        private void ChangeRedScore(object value)
        {
            var fightValue = Fight;

            if (InvertColors)
            {
                fightValue.ChangeBlueScoreCommand.Execute(value);
            }
            else
            {
                fightValue.ChangeRedScoreCommand.Execute(value);
            }
        }

        private void Clear()
        {
            Fight.Clear();
        }

        protected override void InternalInitialize()
        {
            ParentViewModel = (IWinReasonModelProvider)((MVVM.IParentViewModelProvider)Parameter).ParentViewModel;

            Fight = (IFightModel)((MVVM.IParameterProvider)this).Parameter;

            ((DataProvider)DataProvider.Instance).WinReasons.DelegateCommand.Execute(typeof(IWinReasonModel));
            WinReasonItemsView = (ListCollectionView)CollectionViewSource.GetDefaultView(
                ((DataProvider)DataProvider.Instance).WinReasons.Items);
        }

        private void SetWinner(object value)
        {
            var fightValue = Fight;
            var item = (IWinReasonModel)value;

            // Both corners take the fight's current WinnerColor before the new reason is assigned.
            ColorBlue = Fight.WinnerColor;
            ColorRed = Fight.WinnerColor;

            fightValue.WinReasonModel = item;
        }

        private void UpdateWinnerInfo()
        {
            var fight = Fight;

            // Gray means no winner, and the colours are left unchanged. Box1Red makes the red
            // corner gold; any other value makes the blue corner gold.
            if (fight.WinnerColor != "Gray")
            {
                if (fight.WinnerColor == "Box1Red")
                {
                    ColorRed = "Gold";
                    ColorBlue = "Gray";
                }
                else
                {
                    ColorRed = "Gray";
                    ColorBlue = "Gold";
                }

                WinnerColor = fight.WinnerColor;
            }
        }
    }
}
