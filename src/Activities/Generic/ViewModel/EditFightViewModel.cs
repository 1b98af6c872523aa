/*
 * Lets a dialog edit one fight's result: a score for each corner, a win reason that makes the
 * leading team the winner, and a clear that takes the result back. InternalInitialize takes the
 * parent provider and the fight from the dialog's parameter. Setting Fight moves the
 * PropertyChanged subscription to the new fight and rebuilds the title and corner colours, and
 * OnDestroy drops that subscription. The score commands write through InvertColors, so the view's
 * blue side can edit the red corner. ResolveLeader drives both which commands are enabled and
 * which team SetWinner picks.
 */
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
    public class EditFightViewModel : EditDialogViewModel
    {
        /// <summary>
        /// Colour of a corner with no winner. ResolveWinnerColor returns it when no winner is set,
        /// and UpdateWinnerInfo compares against the same text.
        /// </summary>
        private const string DEFAULT_COLOR = "Gray";

        /// <summary>
        /// Name of the Fight property, read once from the lambda. OnFightChanged raises
        /// Fight_PropertyChanged with it, so the filter there lets a new fight through.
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

            // The score commands take the entered value as an object, which ToScore converts; both
            // only need a fight to be set.
            ChangeBlueScoreCommand = new DelegateCommand<object>(ChangeBlueScore, CanChangeBlueScore);
            ChangeRedScoreCommand = new DelegateCommand<object>(ChangeRedScore, CanChangeRedScore);
            ClearCommand = new DelegateCommand(Clear, CanClear);
            // SetWinner takes the chosen win reason as its parameter, and CanSetWinner rejects
            // anything that is not an IWinReasonModel.
            SetWinnerCommand = new DelegateCommand<object>(SetWinner, CanSetWinner);
        }

        public ICommand ChangeBlueScoreCommand { get; set; }
        public ICommand ChangeRedScoreCommand { get; set; }
        public ICommand ClearCommand { get; set; }
        public ICommand SetWinnerCommand { get; set; }
        public string ColorBlue
        {
            get { return GetValue(() => ColorBlue); }
            set { SetValue(value, () => ColorBlue); }
        }
        public string ColorRed
        {
            get { return GetValue(() => ColorRed); }
            set { SetValue(value, () => ColorRed); }
        }
        public IFightModel Fight
        {
            get { return GetValue(() => Fight); }
            set { SetValue(value, () => Fight, OnFightChanged); }
        }
        /// <summary>
        /// Made on first use by the view, which adds its key bindings to it.
        /// </summary>
        public InputBindingCollection InputBindings
        {
            get { return GetValue(() => InputBindings) ?? (InputBindings = new InputBindingCollection()); }
            set { SetValue(value, () => InputBindings); }
        }
        /// <summary>
        /// Read from the parent in InternalInitialize. When true, the blue command writes the red
        /// score and the red command writes the blue score.
        /// </summary>
        public bool InvertColors { get; set; }
        public bool IsEditable { get; set; }
        public IWinReasonModelProvider ParentViewModel { get; private set; }
        /// <summary>
        /// Only UpdateWinnerInfo sets this, to Box1Red or Box1Blue, and only once a winner exists.
        /// </summary>
        public string WinnerColor { get; set; }
        /// <summary>
        /// Made on first use by the view from the activity's win reasons.
        /// </summary>
        public ListCollectionView WinReasonItemsView
        {
            // This getter reads ParentViewModel, so it must first be read after InternalInitialize
            // has set the parent.
            get { return GetValue(() => WinReasonItemsView) ?? (WinReasonItemsView = (ListCollectionView)CollectionViewSource.GetDefaultView(ParentViewModel.WinReasonItems)); }
            set { SetValue(value, () => WinReasonItemsView); }
        }

        private void Fight_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The title follows the fight and its names, the colours follow its winner.
            if (e.PropertyName != FightPropertyNameInternal && e.PropertyName != "NameBlue" && e.PropertyName != "NameRed" && e.PropertyName != Fight.WinnerTeamModelPropertyName)
                return;

            BuildTitle();
            UpdateWinnerInfo();
        }

        /// <summary>
        /// Stops listening to the current fight when the dialog goes away.
        /// </summary>
        public override void OnDestroy()
        {
            if (Fight != null)
                Fight.PropertyChanged -= Fight_PropertyChanged;
        }

        /// <summary>
        /// The Fight setter calls this with the replaced fight. The handler moves from the old
        /// fight to the new one, so only the current fight updates this dialog.
        /// </summary>
        private void OnFightChanged(IFightModel oldFight)
        {
            if (oldFight != null)
                oldFight.PropertyChanged -= Fight_PropertyChanged;
            if (Fight != null)
            {
                Fight.PropertyChanged += Fight_PropertyChanged;
                // Runs the handler once by hand, so the title and colours match the new fight
                // without waiting for it to change.
                Fight_PropertyChanged(Fight,
                    new PropertyChangedEventArgs(FightPropertyNameInternal));

                UpdateWinnerInfo();
            }
            else
            {
                ColorBlue = DEFAULT_COLOR;
                ColorRed = DEFAULT_COLOR;
                // With no fight, the title falls back to the resource text and both corners go
                // gray.
                Title = Properties.Resources.EditFight;
            }
        }

        /// <summary>
        /// A missing name shows as a dash: a blue name A with no red name gives "A - -".
        /// </summary>
        private void BuildTitle()
        {
            var blue = "-";
            var red = "-";
            var fight = Fight;

            if (fight != null)
            {
                if (fight.NameBlue != null)
                    blue = fight.NameBlue;

                if (fight.NameRed != null)
                    red = fight.NameRed;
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

            // Clearing is allowed on a fight that is not done, or on a done fight whose scores
            // have no leader (for example done at 2 to 2). A done fight at 3 to 1 cannot be
            // cleared.
            return !fight.IsDone || (ResolveLeader(fight) == null);
        }

        private bool CanSetWinner(object value)
        {
            var fight = Fight;

            if (fight == null)
                return false;

            // A winner needs a leader, so a tie or a missing score disables every win reason.
            if (ResolveLeader(fight) == null)
                return false;

            if (value == null)
                return false;

            var _value = value as IWinReasonModel;

            if (_value == null)
                return false;

            // On a done fight, the reason it already has is disabled; other reasons stay enabled
            // and replace it.
            if (fight.IsDone && (fight.WinReasonModel != null) && fight.WinReasonModel.Equals(_value))
                return false;

            return true;
        }

        private void ChangeBlueScore(object value)
        {
            var fightValue = Fight;

            // With inverted colours, the view's blue side is the model's red corner.
            if (InvertColors)
            {
                fightValue.ScoreRed = ToScore(value);
            }
            else
            {
                fightValue.ScoreBlue = ToScore(value);
            }
        }

        private void ChangeRedScore(object value)
        {
            var fightValue = Fight;

            if (InvertColors)
            {
                fightValue.ScoreBlue = ToScore(value);
            }
            else
            {
                fightValue.ScoreRed = ToScore(value);
            }
        }

        private void Clear()
        {
            // The result is taken back: scores, winner and win reason.
            Fight.ScoreBlue = null;
            Fight.ScoreRed = null;
            Fight.WinReasonModel = null;
            Fight.WinnerTeamModel = null;
            Fight.IsDone = false;
        }

        /// <summary>
        /// The team with the higher score, or null on a tie or with a score missing.
        /// </summary>
        private static ITeamModel ResolveLeader(IFightModel fight)
        {
            // Lifted nullable comparisons are false when either score is null, so a missing score
            // falls through to null like a tie. For example, 3 and 1 gives the blue team, while 2
            // and 2 gives null.
            if (fight.ScoreBlue > fight.ScoreRed)
                return fight.TeamModelBlue;
            if (fight.ScoreRed > fight.ScoreBlue)
                return fight.TeamModelRed;
            return null;
        }

        /// <summary>
        /// An empty value takes the score back.
        /// </summary>
        private static int? ToScore(object value)
        {
            // Whitespace also counts as empty. Any other value goes through Convert.ToInt32, so
            // "7" gives 7 and a non-numeric string throws FormatException.
            return value == null || string.IsNullOrWhiteSpace(value.ToString()) ? (int?)null : Convert.ToInt32(value);
        }

        /// <summary>
        /// Box1Red when the red corner won, Box1Blue when the blue one did, Gray with no winner.
        /// </summary>
        private static string ResolveWinnerColor(IFightModel fight)
        {
            if (fight.WinnerTeamModel == null)
                return DEFAULT_COLOR;
            // The winner is compared with TeamModelRed; any other winner counts as blue.
            return fight.WinnerTeamModel == fight.TeamModelRed ? "Box1Red" : "Box1Blue";
        }

        protected override void InternalInitialize()
        {
            // The parent must implement IWinReasonModelProvider, or this cast throws.
            ParentViewModel = (IWinReasonModelProvider)((ISupportParentViewModel)this).ParentViewModel;
            // Only a parent that also implements IFightWinReasonModelProvider can invert the
            // colours; any other parent gives false.
            InvertColors = (ParentViewModel as IFightWinReasonModelProvider)?.GetInvertColors() ?? false;

            // Set last, so the setter's OnFightChanged runs with the parent and InvertColors
            // already in place.
            Fight = (IFightModel)((ISupportParameter)this).Parameter;
        }

        private void SetWinner(object value)
        {
            var fightValue = Fight;
            var item = (IWinReasonModel)value;

            // The leading team wins with that reason; the winner reaches the activity, which ranks
            // the discipline, and its corner turns gold.
            fightValue.WinReasonModel = item;
            fightValue.WinnerTeamModel = ResolveLeader(fightValue);
            fightValue.IsDone = true;
            // The colours are updated here directly, not left to the fight's change events.
            UpdateWinnerInfo();
        }

        /// <summary>
        /// Colours only change when a winner exists: the winning corner turns Gold and the other
        /// turns Gray. With no winner, both corner colours keep their current values.
        /// </summary>
        private void UpdateWinnerInfo()
        {
            var fight = Fight;
            var winnerColor = ResolveWinnerColor(fight);

            if (winnerColor != "Gray")
            {
                if (winnerColor == "Box1Red")
                {
                    ColorRed = "Gold";
                    ColorBlue = "Gray";
                }
                else
                {
                    ColorRed = "Gray";
                    ColorBlue = "Gold";
                }

                WinnerColor = winnerColor;
            }
        }
    }
}
