/*
 * Drives the top label of a fight cell in a team-fight grid. It shows one side's team with a
 * discipline header, lets the user drag that team onto another cell to swap them, and on
 * double-click hands the fight's teams to FightTeamMatch with the shown team as winner. Fight and
 * team PropertyChanged handlers call UpdateTopInfo when the teams, roster, number, club or
 * discipline title change. A drag starts in MouseLeftButtonDown by storing DragStart, is decided
 * on the first MouseMove with the button held, and is cleared on button up. Drag and double-click
 * both act only for FightTeam grids in the fight-teams editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Activities.Generic.ViewModel.Grid;
using GaldeDex.DataObjects.Model;

namespace GaldeDex.Activities.FightTeam.ViewModel.Grid
{
    public class TeamInfoTopLabelViewModel : LabelViewModel
    {
        private State _state;

        public TeamInfoTopLabelViewModel()
        {
            this.Init();
        }

        private void Init()
        {
            // Handlers run in subscription order, so OnPropertyChanged sees each change before the
            // lambda below moves subscriptions.
            this.PropertyChanged += this.OnPropertyChanged;
            this.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName.Equals(nameof(this.Fight)))
                    this.OnFightChanged(this.Fight);
                else if (args.PropertyName.Equals(nameof(this.TeamModel)))
                    this.OnTeamModelChanged(this.TeamModel);
                else if (args.PropertyName.Equals(nameof(this.ParentViewModel)))
                    if (this.ParentViewModel != null)
                        this.InternalInitialize();
            };
        }

        /// <summary>
        ///     Определяет, можно ли свапануть данный бой-команду с данным.
        /// </summary>
        private bool CanSwap
        {
            // CanSwap reads Fight without a null check, so it may only be evaluated while a fight
            // is set; it compares the two team genders and nothing else.
            get
            {
                // Свапать можно, только если обе команды одного пола.
                // Если одна команда требует более высокого пола... нельзя.
                return this.Fight.Team1Gender == this.Fight.Team2Gender;
            }
        }

        /// <summary>
        /// Null means no drag is pending; the stored point is relative to this label and MouseMove
        /// only tests it against null.
        /// </summary>
        private Point? DragStart { get; set; } = null;

        struct State
        {
            internal double L, T, R;
        }

        /// <summary>
        ///     Parent model
        /// </summary>
        protected IFightGridViewModel ParentViewModel => this.RootParent as IFightGridViewModel;

        private ITeamModel TeamModel { get; set; } = null;

        private void Fight_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(IFightModel<ITeamModel>.Team1))
                || e.PropertyName.Equals(nameof(IFightModel<ITeamModel>.Team2)))
                this.UpdateTopInfo();
        }

        private void LinkedTeamModel_TeamDiscipline_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // nameof yields only "Title", so any Title change on a subscribed discipline refreshes
            // the label; the sender isn't checked.
            if (e.PropertyName.Equals(nameof(TeamModel.TeamDiscipline.Title)))
                this.UpdateTopInfo();
        }

        private void LinkedTeamModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Roster and InterNumber changes refresh the text; a Club change is handled by the
            // second check.
            if (e.PropertyName.Equals(nameof(ITeamModel.Sportsmans))
                || e.PropertyName.Equals(nameof(ITeamModel.InterNumber)))
                this.UpdateTopInfo();
            if (e.PropertyName.Equals(nameof(ITeamModel.Club)))
            {
                // A club change also asks the grid's right panel to recompute the fight clubs
                // before this label refreshes; if the parent or panel is missing, only the refresh
                // happens.
                this.ParentViewModel?.RightPanelViewModel?.UpdateFightClubs();
                this.UpdateTopInfo();
            }
            else if (e.PropertyName.Equals(nameof(ITeamModel.TeamDiscipline)))
                ((ITeamModel)sender).TeamDiscipline.PropertyChanged += this.LinkedTeamModel_TeamDiscipline_PropertyChanged;
        }

        protected override void MouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Логика касается только типа Fight Team.
            var type = this.ParentViewModel?.FightGridViewType;
            if (type != FightGridViewType.FightTeam
                || this.ParentViewModel?.ControlViewContext != ControlViewContext.FightTeamsEditor)
                return;

            // Перетащить можно только Gy либо My команду
            if (this.Fight.Team1Gender != GenderLevel.M
                && this.Fight.Team1Gender != GenderLevel.Gy
                && this.Fight.Team1Gender != GenderLevel.My)
                return;

            // An empty slot, with no team or zero sportsmen, can't start a drag.
            if (this.TeamModel is ITeamModel team
                // Слот должен быть заполнен командой
                && team.Sportsmans.Count > 0)
            {
                // Pressing outside the label's bounds cancels any pending drag.
                if (this.IsMouseWithin)
                    this.DragStart = e.GetPosition(this);
                else
                    this.DragStart = null;
            }
        }

        protected override void MouseLeftButtonUp(MouseButtonEventArgs e)
        {
            this.DragStart = null;
        }

        protected override void MouseMove(MouseEventArgs e)
        {
            if (this.DragStart != null && e.LeftButton == MouseButtonState.Pressed)
            {
                // Выясняем у ViewModel, с кем обменяться.
                PointHitTestParameters hitTestParams = new PointHitTestParameters(e.GetPosition(this));
                var hitResultsList = new List<ShapeViewModel>();
                // The filter adds elements whose view model is a shape other than this label's own
                // cell and belongs to a FightTeam grid in the fight-teams editor. An element that
                // fails is skipped itself, but its children are still tested.
                VisualTreeHelper.HitTest(this.Root, (target) =>
                {
                    if (target is FrameworkElement el && el.DataContext is ShapeViewModel s
                    && s != this.Parent.Parent.Parent
                    && (s.Parent as ShapeViewModel)?.ViewModelInstance is IFightGridViewModel viewModel
                    && viewModel.ControlViewContext == ControlViewContext.FightTeamsEditor
                    && viewModel.FightGridViewType == FightGridViewType.FightTeam)
                    {
                        hitResultsList.Add(s);
                        return HitTestFilterBehavior.Continue;
                    }
                    return HitTestFilterBehavior.ContinueSkipSelf;
                }, (result) => HitTestResultBehavior.Continue, hitTestParams);

                // The first collected shape's parent must be a grid cell whose two left labels
                // hold text (empty counts), and the root must be a RootViewModel. Since && binds
                // tighter than ||, the inner test is three alternatives: target bottom blank and
                // CanSwap; target bottom set and this team empty or with no sportsmen, or target
                // genders equal and this bottom text blank or equal to it; or the same with the
                // target top text against this Text. Example: target bottom "A" and this team has
                // no sportsmen, so the second alternative holds and the swap runs.
                if (hitResultsList.Count > 0
                    && hitResultsList[0].Parent is ShapeViewModel shape
                    && shape.ViewModelInstance is IFightGridViewModel fight
                    && fight.LeftBottomLabel?.Text is string valueBottom
                    && fight.LeftTopLabel?.Text is string valueTop
                    && this.RootParent is RootViewModel rootModel)
                {
                    // Перетаскивать можно только в обе стороны.
                    // Если ячейка была заполнена, к ней становится
                    // можно перетащить другая команда.
                    // Переносить и-из непустой ячейки команду
                    // можно только если обе команды одного пола.
                    // Если новая ячейка непуста, из неё нельзя
                    // перетащить команду в другую.
                    if ((string.IsNullOrWhiteSpace(valueBottom) && this.CanSwap
                        // Если ячейка непуста, из неё можно перетащить
                        // команду только если команда пуста, либо
                        // совпадают пол и дисциплина.
                        || !string.IsNullOrWhiteSpace(valueBottom)
                        && (this.TeamModel == null
                            || this.TeamModel.Sportsmans.Count == 0
                            || fight.Fight.Team1Gender == fight.Fight.Team2Gender
                            && (string.IsNullOrWhiteSpace(this.LeftBottomLabel.Text)
                                || this.LeftBottomLabel.Text.Equals(valueBottom))))
                        || !string.IsNullOrWhiteSpace(valueTop)
                        && (this.TeamModel == null
                            || this.TeamModel.Sportsmans.Count == 0
                            || fight.Fight.Team1Gender == fight.Fight.Team2Gender
                            && (string.IsNullOrWhiteSpace(this.Text) || this.Text.Equals(valueTop))))
                    {
                        // Swaps with the target's top label and ends the drag.
                        // Every other outcome of the move clears it as well.
                        this.Swap(this, (TeamInfoTopLabelViewModel)fight.LeftTopLabel);
                        this.DragStart = null;

                        return;
                    }
                }
            }

            // A press therefore gets exactly one hit test, on its first move with the button held;
            // dragging again needs a new press.
            this.DragStart = null;
        }

        protected override void OnFightChanged(IFightModel oldFight)
        {
            // Unlike the bottom label, a fight change here only moves the subscription and doesn't
            // refresh the text itself.
            base.OnFightChanged(oldFight);

            if (oldFight != null)
                oldFight.PropertyChanged -= this.Fight_PropertyChanged;

            if (this.Fight != null)
                this.Fight.PropertyChanged += this.Fight_PropertyChanged;
        }

        private void OnTeamModelChanged(ITeamModel oldTeamModel)
        {
            // The old team loses the handler before the new one gains it, so a team reported again
            // as itself ends with a single subscription.
            if (oldTeamModel != null)
                oldTeamModel.PropertyChanged -= this.LinkedTeamModel_PropertyChanged;

            if (this.TeamModel != null)
                this.TeamModel.PropertyChanged += this.LinkedTeamModel_PropertyChanged;
        }

        /// <summary>
        ///     Пустой обработчик модели с участником боя.
        /// </summary>
        /// <param name="team">Текущая команда</param>
        /// <param name="original">Оригинальная команда для сравнения на уровне выше текущей</param>
        protected void EditTeam(ITeamModel<TeamAttributeModel, SportsmanAttributeModel> team, ITeamModel<TeamAttributeModel, SportsmanAttributeModel> original)
        {
        }

        protected override void InternalInitialize()
        {
            // The fight is taken from the root grid view model rather than from a grid node.
            if (this.ParentViewModel != null)
                this.Fight = this.ParentViewModel.Fight;
        }

        protected override void OnMouseDoubleClick()
        {
            // Логика касается только типа Fight Team.
            var type = this.ParentViewModel?.FightGridViewType;
            if (type != FightGridViewType.FightTeam
                || this.ParentViewModel?.ControlViewContext != ControlViewContext.FightTeamsEditor)
                return;

            // FightTeamMatch receives this action. It picks which winner slot of currentFight gets
            // winnerTeam by matching ids: FightWinner1Id on Team1, then on Team2, then
            // FightWinner2Id likewise. Two null ids compare equal with ==, so a missing Team1 with
            // a current team lacking that id selects the first slot.
            Action<IFightModel, ITeamModel, ITeamModel> actionUpdateParent = (currentFight, currentTeam, winnerTeam) =>
            {
                // Outside "IR" the slot is matched by FightWinner1Id or FightWinner2Id and the
                // next fight's ids are reloaded; for "IR" only FightWinner.Id is compared and only
                // the Winner1 slots can be set.
                if (this.ParentViewModel.Idmistype != "IR")
                {
                    if (currentFight.Team1?.FightWinner1Id == currentTeam?.FightWinner1Id)
                        currentFight.Team1FightWinner1 = winnerTeam;
                    else if (currentFight.Team2?.FightWinner1Id == currentTeam?.FightWinner1Id)
                        currentFight.Team2FightWinner1 = winnerTeam;
                    else if (currentFight.Team1?.FightWinner2Id == currentTeam?.FightWinner2Id)
                        currentFight.Team1FightWinner2 = winnerTeam;
                    else if (currentFight.Team2?.FightWinner2Id == currentTeam?.FightWinner2Id)
                        currentFight.Team2FightWinner2 = winnerTeam;

                    var nextFight = currentFight.Next;
                    if (nextFight != null)
                    {
                        int index = 0;
                        // The next fight's ids are reloaded only once both of its winner-one slots
                        // are filled.
                        if (nextFight.Team1FightWinner1 != null && nextFight.Team2FightWinner1 != null)
                        {
                            // index is incremented before use, so IrAttributes rows 1, 2 and 3 are
                            // tried in order and the first that parses as an int wins. If none
                            // parses, Id ends null and nothing else is set. Example: row 1 blank,
                            // row 2 "7" gives Id 7 with index 2.
                            while (index < 3)
                            {
                                index++;

                                nextFight.Id =
                                    int.TryParse(this.ParentViewModel.IrAttributes[index, nextFight.Path], out var id)
                                        ? id
                                        : default(int?);

                                if (nextFight.Id.HasValue)
                                    break;
                            }

                            if (nextFight.Id.HasValue)
                            {
                                // Columns Path + 1, + 2 and + 3 of the same row supply NextId and
                                // the two PrevId parts. Blank cells leave the current values as
                                // they are, and non-blank ones must hold integers because
                                // int.Parse is used.
                                if (!string.IsNullOrWhiteSpace(
                                    this.ParentViewModel.IrAttributes[index, nextFight.Path + 1]))
                                {
                                    nextFight.NextId =
                                        int.Parse(this.ParentViewModel.IrAttributes[index, nextFight.Path + 1]);
                                }

                                if (!string.IsNullOrWhiteSpace(
                                        this.ParentViewModel.IrAttributes[index, nextFight.Path + 2])
                                    && !string.IsNullOrWhiteSpace(
                                        this.ParentViewModel.IrAttributes[index, nextFight.Path + 3]))
                                {
                                    nextFight.PrevId = Tuple.Create(int.Parse(this.ParentViewModel.IrAttributes[index, nextFight.Path + 2]), 
                                        int.Parse(this.ParentViewModel.IrAttributes[index, nextFight.Path + 3]));
                                }
                            }
                        }
                    }
                }
                else if (currentFight.Team1?.FightWinner?.Id == currentTeam?.FightWinner?.Id)
                    currentFight.Team1FightWinner1 = winnerTeam;
                else if (currentFight.Team2?.FightWinner?.Id == currentTeam?.FightWinner?.Id)
                    currentFight.Team2FightWinner1 = winnerTeam;
            };

            // Nothing happens unless the root is a RootViewModel.
            if (this.RootParent is RootViewModel rootModel)
            {
                var fight = this.Fight;
                // The clicked label's team is passed as the winner and the other as the current
                // team. Both slots must be filled.
                if (this.Index == 0 && fight.Team1 is ITeamModel currentTeam && fight.Team2 is ITeamModel winnerTeam)
                {
                    this.FightTeamMatch(fight, currentTeam, winnerTeam, actionUpdateParent);

                    // Rollback runs unless the parent's Idmistype is "IR" and the current team's
                    // TkdinterId is blank. Example: "IR" with an empty TkdinterId skips it; any
                    // other Idmistype rolls back regardless.
                    if (!string.IsNullOrWhiteSpace(currentTeam.TkdinterId)
                        || this.ParentViewModel.Idmistype != "IR")
                        rootModel.PerformDataRollback();
                }
                else if (fight.Team2 is ITeamModel currentTeam1 && fight.Team1 is ITeamModel winnerTeam1)
                {
                    this.FightTeamMatch(fight, currentTeam1, winnerTeam1, actionUpdateParent);

                    if (!string.IsNullOrWhiteSpace(currentTeam1.TkdinterId)
                        || this.ParentViewModel.Idmistype != "IR")
                        rootModel.PerformDataRollback();
                }
            }
        }

        /// <summary>
        ///     Обменять данный бой/команду с данным.
        /// </summary>
        private void Swap(TeamInfoTopLabelViewModel label1, TeamInfoTopLabelViewModel label2)
        {
            // Without a grid parent nothing is swapped.
            if (this.ParentViewModel == null)
                return;

            var fight1 = label1.Fight;
            var fight2 = label2.Fight;

            if (fight1 != null
                && fight2 != null)
            {
                // While SwopFights runs, this label's handler is off both fights, so Team1 or
                // Team2 notifications raised meanwhile don't call UpdateTopInfo; this only happens
                // when both fights exist.
                fight1.PropertyChanged -= this.Fight_PropertyChanged;
                fight2.PropertyChanged -= this.Fight_PropertyChanged;
            }

            // Both fights and both label indexes are passed so the grid can exchange the two
            // slots.
            this.ParentViewModel.SwopFights(fight1,
                fight2,
                label1.Index,
                label2.Index);

            if (fight1 != null
                && fight2 != null)
            {
                fight1.PropertyChanged += this.Fight_PropertyChanged;
                fight2.PropertyChanged += this.Fight_PropertyChanged;
            }

            this.RestoreOriginalState();
            label2.RestoreOriginalState();
        }

        private void RestoreOriginalState()
        {
        }

        private void UpdateTopInfo()
        {
            // A cleared fight blanks Text, but Header and HeaderLine2 keep their last values.
            if (this.Fight == null)
            {
                this.TeamModel = null;
                this.Text = "";

                return;
            }

            // Index 0 shows Team2 and any other index shows Team1.
            this.TeamModel = this.Index == 0 ? this.Fight.Team2 : this.Fight.Team1;
            this.Text = this.TeamModel?.Name ?? "";

            // In the single-club and contingent editors a non-null fight name replaces the team
            // name; ParentViewModel is read here without a null check, so it must be set whenever
            // a fight is.
            if ((this.ParentViewModel.ControlViewContext == ControlViewContext.SingleClubFightsEditor
                || this.ParentViewModel.ControlViewContext == ControlViewContext.FightContingentEditor)
                && this.Fight.Name != null)
                this.Text = this.Fight.Name;

            // In the fight-teams editor, a fight whose Idmistype is "parallel" shows the fight
            // name instead of the team name.
            if (this.ParentViewModel.ControlViewContext == ControlViewContext.FightTeamsEditor
                && this.Fight.Idmistype == "parallel")
                this.Text = this.Fight.Name;

            // Если позиция обычная, дисциплина -- название.
            // Если танец или синхронное катание, то весовая
            // категория -- тип, а дисциплина -- форма.)
            var type = this.ParentViewModel?.FightGridViewType;
            // Grid types other than these three leave Header as it was.
            if (type == FightGridViewType.Default)
                this.Header = this.TeamModel?.TeamDiscipline?.Title ?? "";
            else if (type == FightGridViewType.FightDancing
                || type == FightGridViewType.FightSinchro)
            {
                this.Header = this.TeamModel?.TeamDiscipline?.Title ?? "";
                // HeaderLine2 is set only for dancing and sinchro grids.
                this.HeaderLine2 = this.TeamModel?.WeightCategory?.Title ?? "";
            }
        }
    }
}
