/*
 * A grid label view model for one team slot of a fight, Team1 to Team5. It finds its team in the
 * parent grid's TeamList by matching ListingCode against the fight's code for that slot. The user
 * can drag it onto another top label to exchange teams: a left press captures the mouse and
 * records DragStart, and MouseMove clears IsPreview while the button stays down. On release, the
 * parent grid's view is hit-tested for another top label; a match triggers either a slot-code swap
 * (same discipline) or a discipline-based ListingCode reassignment. Every release ends by dropping
 * capture and clearing DragStart.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using GaldeDex.Activities.Generic.Enums;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Activities.Generic.ViewModel.Grid;
using GaldeDex.Common;
using GaldeDex.Common.Helper;
using GaldeDex.DataObjects.Model;
using GaldeDex.Services;

namespace GaldeDex.Activities.Fight.ViewModel.Grid
{
    public class TeamInfoTopLabelViewModel : LabelViewModel
    {
        public TeamInfoTopLabelViewModel()
        {
            Init();
        }

        private void Init()
        {
        }
        /// <summary>
        /// A swap is allowed only after a press on this label and while IsPreview is false, so only
        /// a drag that MouseMove has flagged as in progress allows it.
        /// </summary>
        private bool CanSwap
        {
            get { return DragStart.HasValue && !IsPreview; }
        }

        /// <summary>
        /// Position of the last left press relative to View. Null means no press is pending, which
        /// keeps CanSwap false.
        /// </summary>
        private Point? DragStart { get; set; }

        protected IFightGridViewModel ParentViewModel
        {
            // Read from DataContext rather than Parent. When the data context is not a fight grid
            // view model this is null, and a release then skips the hit test entirely.
            get { return DataContext as IFightGridViewModel; }
        }

        /// <summary>
        /// Set by UpdateTopInfo. It is null when no team in TeamList carries this slot's code, and
        /// a null team can neither be dragged onto nor offered as a drop target.
        /// </summary>
        private ITeamModel TeamModel { get; set; }

        private void Fight_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A Team1 or Team2 change on the fight re-resolves this label's team through
            // UpdateTopInfo, whatever slot the label is in.
            if (Fight == null) return;
            switch (e.PropertyName)
            {
                case "Team1":
                case "Team2":
                    OnTeamModelChanged(TeamModel);
                    break;
            }
        }

        private void LinkedSportsmanModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// An Id change on the team's discipline re-resolves the team.
        /// </summary>
        private void LinkedTeamModel_TeamDiscipline_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Fight == null) return;
            switch (e.PropertyName)
            {
                case "Id":
                    OnTeamModelChanged(TeamModel);
                    break;
            }
        }

        private void LinkedTeamModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Logo and IsMain changes on the team also re-resolve it.
            if (Fight == null) return;
            switch (e.PropertyName)
            {
                case "Logo":
                case "IsMain":
                    UpdateTopInfo();
                    break;
            }
        }

        protected override void MouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.MouseLeftButtonDown(e);
            // The second press of a double-click starts no drag; it is left to OnMouseDoubleClick.
            if (e.ClickCount == 2)
                return;
            // Capture keeps MouseMove and the release coming to View even after the pointer leaves
            // it, so the release can happen over another label.
            Mouse.Capture(View as IInputElement);
            DragStart = Mouse.GetPosition(View as IInputElement);
            // Marking the press handled stops the routed event from bubbling further up the
            // element tree.
            e.Handled = true;
        }

        protected override void MouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.MouseLeftButtonUp(e);
            // With no recorded press, or while IsPreview is still true because the mouse has not
            // moved with the button down, the release only ends the gesture.
            if (!CanSwap)
            {
                Mouse.Capture(null);
                DragStart = null;
                return;
            }
            HitTestResult hitTestResult = VisualTreeHelper.HitTest(View as Visual, Mouse.GetPosition(View as IInputElement));
            if (ParentViewModel != null)
            {
                // Holds at most one label, because resultCallback stops the hit test at the first
                // qualifying match.
                List<ShapeViewModel> hitResultsList = new();
                // Shapes are tested; other visuals, canvases included, are skipped but their children
                // are still searched.
                HitTestFilterCallback filterCallback = new HitTestFilterCallback(target => { return target is Shape ? HitTestFilterBehavior.Continue : HitTestFilterBehavior.ContinueSkipSelf; });

                HitTestResultCallback resultCallback = new HitTestResultCallback((HitTestResult result) =>
                {
                    if (result.VisualHit is Shape)
                    {
                        ShapeViewModel shape = ((Shape)result.VisualHit).DataContext as ShapeViewModel;
                        // A hit qualifies only if it is a different top label whose TeamNumber is
                        // below Team5, and both it and this label currently have a team.
                        if (shape is TeamInfoTopLabelViewModel teamInfoTopLabel && teamInfoTopLabel.TeamNumber != TeamNumber && teamInfoTopLabel.TeamNumber < TeamNumber.Team5
                            && TeamModel != null && teamInfoTopLabel.TeamModel != null)
                        {
                            hitResultsList.Add(shape);
                            return HitTestResultBehavior.Stop;
                        }
                        return HitTestResultBehavior.Continue;
                    }
                    return HitTestResultBehavior.Continue;
                });
                if (hitResultsList.Count == 0)
                {
                    // The whole parent grid view is searched, so labels outside this one can be
                    // found under the release point.
                    VisualTreeHelper.HitTest(ParentViewModel.View as Visual, filterCallback, resultCallback, new PointHitTestParameters(Mouse.GetPosition(View as IInputElement)));
                }
                if (hitResultsList.Count > 0)
                {
                    // The source slot's discipline is read before any code changes.
                    GaldeDexEnums.ActivityDisciplineEnum currentCategory = FightHelper.GetTeamCategory(Fight, TeamNumber);
                    // A winner code equal to slot 1's or slot 2's code is reset to an empty
                    // string. A winner held in slots 3 to 5 is kept and is the only kind that Swap
                    // can move.
                    if (Fight.TeamWinCode == Fight.CodeTeam1)
                    {
                        Fight.TeamWinCode = "";
                    }
                    else if (Fight.TeamWinCode == Fight.CodeTeam2)
                    {
                        Fight.TeamWinCode = "";
                    }

                    if (hitResultsList[0] is TeamInfoTopLabelViewModel topLabelShape && topLabelShape.TeamNumber != TeamNumber && topLabelShape.TeamModel != null)
                    {
                        GaldeDexEnums.ActivityDisciplineEnum otherCategory = FightHelper.GetTeamCategory(Fight, topLabelShape.TeamNumber);
                        TeamInfoTopLabelViewModel label = (TeamInfoTopLabelViewModel)hitResultsList[0];
                        GaldeDexEnums.ActivityDisciplineEnum labelCategory = FightHelper.GetTeamCategory(Fight, label.TeamNumber);

                        // Same discipline: the fight's slot codes are exchanged. Otherwise each
                        // team gets a code from its new discipline and the fight's codes stay put;
                        // for example, dragging a KYORUKI label onto a POOMSE label sets the
                        // target team to CodeTeam3 and this label's team to CodeTeam4.
                        if (currentCategory == otherCategory)
                        {
                            Swap(this, (TeamInfoTopLabelViewModel)hitResultsList[0]);
                        }
                        else
                        {
                            void actionUpdateParent(IFightModel fight, ITeamModel team)
                            {
                                // The dragged-onto team takes the slot code for the source label's
                                // discipline, given by currentCategory.
                                team.ListingCode = currentCategory switch
                                {
                                    GaldeDexEnums.ActivityDisciplineEnum.KYORUKI => fight.CodeTeam3,
                                    GaldeDexEnums.ActivityDisciplineEnum.POOMSE => fight.CodeTeam4,
                                    _ => fight.CodeTeam5,
                                };
                                // The parent refreshes after each team's code change, so a
                                // cross-discipline drop triggers two refreshes.
                                ParentViewModel.UpdateTeamModel();
                            }

                            actionUpdateParent(Fight, label.TeamModel);

                            void actionUpdateCurrent(IFightModel fight, ITeamModel team)
                            {
                                team.ListingCode = labelCategory switch
                                {
                                    GaldeDexEnums.ActivityDisciplineEnum.KYORUKI => fight.CodeTeam3,
                                    GaldeDexEnums.ActivityDisciplineEnum.POOMSE => fight.CodeTeam4,
                                    _ => fight.CodeTeam5,
                                };
                                ParentViewModel.UpdateTeamModel();
                            }
                            // This label's team reads its new code from the target label's fight,
                            // not from this label's own Fight.
                            actionUpdateCurrent(label.Fight, TeamModel);
                        }
                    }
                }
            }
            // Capture and DragStart are cleared on every path past the CanSwap check, whether or
            // not a drop happened.
            Mouse.Capture(null);
            DragStart = null;
        }

        protected override void MouseMove(MouseEventArgs e)
        {
            base.MouseMove(e);
            // IsPreview is true unless the button is held with a recorded press. CanSwap therefore
            // becomes true only once the mouse moves during a press.
            IsPreview = !(Mouse.LeftButton == MouseButtonState.Pressed && DragStart.HasValue);
        }

        protected override void OnFightChanged(IFightModel oldFight)
        {
            base.OnFightChanged(oldFight);
            if (oldFight != null)
            {
                oldFight.PropertyChanged -= Fight_PropertyChanged;
            }
            if (Fight != null)
            {
                Fight.PropertyChanged += Fight_PropertyChanged;
            }
            // Null re-resolves the team for the new fight.
            OnTeamModelChanged(null);
        }

        private void OnTeamModelChanged(ITeamModel oldTeamModel)
        {
            UpdateTopInfo();
        }

        protected void EditTeam(ITeamModel<TeamAttributeModel, SportsmanAttributeModel> team, ITeamModel<TeamAttributeModel, SportsmanAttributeModel> original)
        {
            if (Fight == null || ParentViewModel == null) return;
        }

        protected override void InternalInitialize()
        {
        }
        protected override void OnMouseDoubleClick()
        {
            // No edit starts while one is in progress. The current team is passed both as the team
            // to edit and as its original.
            if (!IsEditing)
                EditTeam(TeamModel as ITeamModel<TeamAttributeModel, SportsmanAttributeModel>, TeamModel as ITeamModel<TeamAttributeModel, SportsmanAttributeModel>);
        }

        /// <summary>
        /// Called with label1 as this label, so Fight is label1's fight. The method rewrites the
        /// fight slot codes held by the two teams, moves the winner code, then sets each team's
        /// ListingCode from slot 1 or 2 depending on the label kinds.
        /// </summary>
        private void Swap(TeamInfoTopLabelViewModel label1, TeamInfoTopLabelViewModel label2)
        {
            ITeamModel team1 = label1.TeamModel;
            ITeamModel team2 = label2.TeamModel;

            if (team1.ListingCode == Fight.CodeTeam1)
            {
                Fight.CodeTeam1 = team2.ListingCode;
            }
            else if (team1.ListingCode == Fight.CodeTeam2)
            {
                Fight.CodeTeam2 = team2.ListingCode;
            }
            else if (team1.ListingCode == Fight.CodeTeam3)
            {
                Fight.CodeTeam3 = team2.ListingCode;
            }
            else if (team1.ListingCode == Fight.CodeTeam4)
            {
                Fight.CodeTeam4 = team2.ListingCode;
            }
            else if (team1.ListingCode == Fight.CodeTeam5)
            {
                Fight.CodeTeam5 = team2.ListingCode;
            }

            if (team2.ListingCode == Fight.CodeTeam1)
            {
                Fight.CodeTeam1 = team1.ListingCode;
            }
            else if (team2.ListingCode == Fight.CodeTeam2)
            {
                Fight.CodeTeam2 = team1.ListingCode;
            }
            else if (team2.ListingCode == Fight.CodeTeam3)
            {
                Fight.CodeTeam3 = team1.ListingCode;
            }
            else if (team2.ListingCode == Fight.CodeTeam4)
            {
                Fight.CodeTeam4 = team1.ListingCode;
            }
            else if (team2.ListingCode == Fight.CodeTeam5)
            {
                Fight.CodeTeam5 = team1.ListingCode;
            }

            // The teams' ListingCodes are still unchanged here. A winner equal to team1's code
            // becomes team2's code, and the reverse.
            if (Fight.TeamWinCode == team1.ListingCode)
            {
                Fight.TeamWinCode = team2.ListingCode;
            }
            else if (Fight.TeamWinCode == team2.ListingCode)
            {
                Fight.TeamWinCode = team1.ListingCode;
            }

            // fight1 is this label's fight and fight2 the target label's. Team ListingCodes are
            // rewritten only now because the comparisons above must read the teams' old codes.
            IFightModel fight1 = Fight;
            IFightModel fight2 = label2.Fight;

            void actionUpdateParent(ITeamModel team) { team.ListingCode = fight1.CodeTeam1; ParentViewModel.UpdateTeamModel(); }
            void actionUpdateCurrent(ITeamModel team) { team.ListingCode = fight2.CodeTeam1; ParentViewModel.UpdateTeamModel(); }
            void actionUpdateParent2(ITeamModel team) { team.ListingCode = fight1.CodeTeam2; ParentViewModel.UpdateTeamModel(); }
            void actionUpdateCurrent2(ITeamModel team) { team.ListingCode = fight2.CodeTeam2; ParentViewModel.UpdateTeamModel(); }

            // If label1 sits in slot 1 or 2, team2 takes that slot's code from fight2. For slots 3
            // to 5, team1 takes fight1's slot 1 code when IsFight or its slot 2 code when
            // IsParentFight; with neither flag set, team1 is left as is.
            switch (label1.TeamNumber)
            {
                case TeamNumber.Team1:
                    actionUpdateCurrent(team2);
                    break;
                case TeamNumber.Team2:
                    actionUpdateCurrent2(team2);
                    break;
                default:
                    if (label1.IsFight)
                    {
                        actionUpdateParent(team1);
                    }
                    else if (label1.IsParentFight)
                    {
                        actionUpdateParent2(team1);
                    }
                    break;
            }
            // Mirrors the block above. If label2 sits in slot 1 or 2, team1 takes that slot's code
            // from fight1; otherwise team2 takes fight2's slot 1 or slot 2 code by IsFight or
            // IsParentFight.
            switch (label2.TeamNumber)
            {
                case TeamNumber.Team1:
                    actionUpdateParent(team1);
                    break;
                case TeamNumber.Team2:
                    actionUpdateParent2(team1);
                    break;
                default:
                    if (label2.IsFight)
                    {
                        actionUpdateCurrent(team2);
                    }
                    else if (label2.IsParentFight)
                    {
                        actionUpdateCurrent2(team2);
                    }
                    break;
            }
        }

        private struct State
        {
            internal double L;
            internal double R;
            internal double T;
        }

        private State _state;

        /// <summary>
        /// Moves the label to the left and top values stored in _state; R is not used for
        /// positioning.
        /// </summary>
        private void RestoreOriginalState()
        {
            AssignPosition(new Point(_state.L, _state.T));
        }

        /// <summary>
        /// Picks the first team in the parent's TeamList whose ListingCode equals the fight code
        /// for this slot; for example, a Team3 label takes the team whose code equals CodeTeam3. No
        /// match sets TeamModel to null, and a TeamNumber outside Team1 to Team5 leaves it
        /// unchanged.
        /// </summary>
        private void UpdateTopInfo()
        {
            if (Fight == null) return;
            switch (TeamNumber)
            {
                case TeamNumber.Team1:
                    TeamModel = ParentViewModel.TeamList.OfType<ITeamModel>().FirstOrDefault(t => t.ListingCode == Fight.CodeTeam1);
                    break;
                case TeamNumber.Team2:
                    TeamModel = ParentViewModel.TeamList.OfType<ITeamModel>().FirstOrDefault(t => t.ListingCode == Fight.CodeTeam2);
                    break;
                case TeamNumber.Team3:
                    TeamModel = ParentViewModel.TeamList.OfType<ITeamModel>().FirstOrDefault(t => t.ListingCode == Fight.CodeTeam3);
                    break;
                case TeamNumber.Team4:
                    TeamModel = ParentViewModel.TeamList.OfType<ITeamModel>().FirstOrDefault(t => t.ListingCode == Fight.CodeTeam4);
                    break;
                case TeamNumber.Team5:
                    TeamModel = ParentViewModel.TeamList.OfType<ITeamModel>().FirstOrDefault(t => t.ListingCode == Fight.CodeTeam5);
                    break;
            }
        }
    }
}
