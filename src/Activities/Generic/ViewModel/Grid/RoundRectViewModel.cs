/*
 * A rectangle shape tied to a Round number that sets the Visibility of the labels in its shape
 * group. It listens to PropertyChanged on whichever fight it is bound to. On each change it runs a
 * fixed sequence of resolvers over Group.MemberShapes, and each resolver picks labels by type and
 * group flags and hands them to a visibility helper. The helpers compare this shape's Round with
 * the fight's TotalRounds, treating rounds up to TotalRounds, TotalRounds + 1 and TotalRounds + 2
 * differently. They also weigh the third-place settings, the canvas view mode and which team won
 * or lost. Double-clicking either moves the canvas up or adopts the canvas round.
 */
using System.Linq;
using System.Windows;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.DataObjects.Model;
using System.ComponentModel;

namespace GaldeDex.Activities.Generic.ViewModel.Grid
{
    public class RoundRectViewModel : RectViewModel
    {
        #region Ctor

        public RoundRectViewModel()
        {
            Init();
        }

        private void Init()
        {
            
        }

        #endregion

        /// <summary>
        /// Returns null when Parent does not implement IFightGridViewModel.
        /// </summary>
        protected IFightGridViewModel ParentViewModel
        {
            get
            {
                return Parent as IFightGridViewModel;
            }
        }



        /// <summary>
        /// Any property change on the subscribed fight, whatever its name, re-runs every resolver.
        /// </summary>
        private void Fight_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
                ResolveRoundItems();

        }

        /// <summary>
        /// The handler moves from the old fight to the new one so stale fights stop driving
        /// visibility. This override does not resolve immediately; labels update on the next
        /// property change.
        /// </summary>
        protected override void OnFightChanged(IFightModel oldFight)
        {
            base.OnFightChanged(oldFight);
            if (oldFight != null)
                oldFight.PropertyChanged -= Fight_PropertyChanged;
            if (Fight != null)
                Fight.PropertyChanged += Fight_PropertyChanged;
        }

        protected override void OnMouseDoubleClick()
        {
            // A Round of 0 is skipped by several resolvers below. A double-click on such a shape
            // copies the canvas round into it; any other Round asks the canvas to move up.
            if (this.Round != 0)
            {
                this.OwnerCanvas.MoveUp();
            }
            else
            {
                this.Round = this.OwnerCanvas.Round;
            }
        }

        /// <summary>
        /// The order matters because later resolvers can overwrite what earlier ones set on the
        /// same label. For example, a top label flagged IsFinal is set by ResolveRoundInfoTopLabels
        /// and then again by ResolveRoundInfoFinalLabels. Third-place top labels set by the final
        /// resolver are reset by ResolveThirdPlaceRoundInfoTopLabels.
        /// </summary>
        private void ResolveRoundItems()
        {
            if (this.Group != null && this.Group.MemberShapes != null)
            {
                ResolveNumRoundLabels();
                ResolveTeamNameLabels();
                ResolveRoundInfoTopLabels();
                ResolveRoundInfoBottomLabels();
                ResolveRoundInfoFinalLabels();
                ResolveTeamInfoLabels();
                ResolveThirdPlaceRoundInfoTopLabels();
                ResolveThirdPlaceRoundInfoBottomLabels();
            }
        }

        private void ResolveTeamNameLabels()
        {
            // Each resolver assumes Fight is a FightModel; the cast gives null otherwise.
            var fight = Fight as FightModel;


            // Team name labels are handled only past the regular rounds. With TotalRounds 3, Round
            // 4 qualifies and Round 3 does not, which makes this the complement of
            // ResolveTeamInfoLabels.
            if (this.Round > fight.TotalRounds)
            {
                foreach (var s in this.Group.MemberShapes)
                {
                    // Every LabelViewModel qualifies, including subclasses such as
                    // NumRoundLabelViewModel and RoundInfoTopLabelViewModel. The helper then acts
                    // only on labels flagged IsTeam1.
                    if (s is LabelViewModel)
                    {
                        var label = s as LabelViewModel;
                        UpdateTeamNameLabelVisibility(label);
                    }

                }
            }
        }

        private void ResolveTeamInfoLabels()
        {
            var fight = Fight as FightModel;


            // This runs for Round up to and including TotalRounds, so for any one Round only one
            // of the two team-label resolvers acts.
            if (this.Round <= fight.TotalRounds)
            {
                foreach (var s in this.Group.MemberShapes)
                {
                    if (s is LabelViewModel)
                    {
                        var label = s as LabelViewModel;
                        UpdateTeamInfoLabelVisibility(label);
                    }

                }
            }
        }

        private void ResolveThirdPlaceRoundInfoTopLabels()
        {
            {
                // Unlike its siblings, this resolver has no Round or fight check: every top label
                // flagged IsThirdPlace is re-evaluated on each change.
                foreach (var s in this.Group.MemberShapes)
                {
                    if (s is RoundInfoTopLabelViewModel)
                    {
                        var rt = s as RoundInfoTopLabelViewModel;
                        // The mask test is true when IsThirdPlace is among the label's flags,
                        // whatever other flags are set.
                        if ((rt.GroupFlags & ShapeGroupFlags.IsThirdPlace) != ShapeGroupFlags.None)                          
                        {
                            var label = s as RoundInfoTopLabelViewModel;
                            UpdateThirdPlaceTopLabelVisibility(label);
                        }
                    }

                }
            }
        }

        private void ResolveThirdPlaceRoundInfoBottomLabels()
        {
            var fight = Fight as FightModel;


            // Third-place bottom labels are hidden unconditionally once Round exceeds TotalRounds.
            if (this.Round > fight.TotalRounds)
            {
                foreach (var s in this.Group.MemberShapes)
                {
                    if (s is RoundInfoBottomLabelViewModel)
                    {
                        var rt = s as RoundInfoBottomLabelViewModel;
                        if ((rt.GroupFlags & ShapeGroupFlags.IsThirdPlace) != ShapeGroupFlags.None)
                        {
                            var label = s as RoundInfoBottomLabelViewModel;
                            HideThirdPlaceBottomLabel(label);
                        }
                    }

                }
            }
        }

        private void ResolveRoundInfoTopLabels()
        {
            var fight = Fight as FightModel;

            // With TotalRounds 3, only Round 4 reaches the loop. Third-place top labels are
            // excluded here and left to their own resolver.
            if (this.Round != 0 && this.Round == fight.TotalRounds + 1)
            {
                foreach (var s in this.Group.MemberShapes)
                {
                    if (s is RoundInfoTopLabelViewModel)
                    {
                        var rt = s as RoundInfoTopLabelViewModel;
                        if ((rt.GroupFlags & ShapeGroupFlags.IsThirdPlace) == ShapeGroupFlags.None)
                        {
                            var label = s as RoundInfoTopLabelViewModel;
                            UpdateRoundInfoTopLabelVisibility(label);
                        }
                    }

                }
            }
        }

        private void ResolveRoundInfoBottomLabels()
        {
            var fight = Fight as FightModel;
            var br = this.OwnerCanvas as IBracketViewModel;

            if (this.Round != 0)
            {
                // With TotalRounds 3, Rounds 1 to 3 pass. Round 4 passes only when the canvas
                // shows third place and the fight has ThirdPlace set. The helper then hides these
                // labels in every round except TotalRounds + 1.
                if (this.Round <= fight.TotalRounds || ((br.ShowThirdPlace && fight.ThirdPlace) && this.Round == fight.TotalRounds + 1))
                {
                    foreach (var s in this.Group.MemberShapes)
                    {
                        if (s is RoundInfoBottomLabelViewModel)
                        {
                            var rt = s as RoundInfoBottomLabelViewModel;
                            if ((rt.GroupFlags & ShapeGroupFlags.IsThirdPlace) == ShapeGroupFlags.None)
                            {
                                var label = s as RoundInfoBottomLabelViewModel;
                                UpdateRoundInfoBottomLabelVisibility(label);
                            }
                        }
                    }
                }
            }
        }

        private void ResolveRoundInfoFinalLabels()
        {
            var fight = Fight as FightModel;

            if (this.Round != 0)
            {
                // At TotalRounds + 1, top labels flagged IsFinal get the Team1 winner test, and
                // third-place top labels get the third-place winner test. A label carrying both
                // flags takes the IsFinal branch.
                if (this.Round == fight.TotalRounds + 1)
                {
                    foreach (var s in this.Group.MemberShapes)
                    {
                        if (s is RoundInfoTopLabelViewModel)
                        {
                            var rt = s as RoundInfoTopLabelViewModel;
                            if ((rt.GroupFlags & ShapeGroupFlags.IsFinal) != ShapeGroupFlags.None)
                            {
                                var label = s as RoundInfoTopLabelViewModel;
                                UpdateTeam1WinnerLabelVisibility(label);
                            }
                            else if ((rt.GroupFlags & ShapeGroupFlags.IsThirdPlace) != ShapeGroupFlags.None)
                            {
                                var label = s as RoundInfoTopLabelViewModel;
                                UpdateThirdPlaceWinnerLabelVisibility(label);
                            }
                        }
                    }
                }
                // At TotalRounds + 2, only IsFinal top labels are touched, using the Team1 loser
                // test. This is a separate if, but it cannot match the same Round as the block
                // above.
                if (this.Round == fight.TotalRounds + 2)
                {
                    foreach (var s in this.Group.MemberShapes)
                    {
                        if (s is RoundInfoTopLabelViewModel)
                        {
                            var rt = s as RoundInfoTopLabelViewModel;
                            if ((rt.GroupFlags & ShapeGroupFlags.IsFinal) != ShapeGroupFlags.None)
                            {
                                var label = s as RoundInfoTopLabelViewModel;
                                UpdateTeam1LooserLabelVisibility(label);
                            }
                        }
                    }
                }
            }
        }

        private void ResolveNumRoundLabels()
        {
            var fight = Fight as FightModel;
            var br = this.OwnerCanvas as IBracketViewModel;
            // vm and br are the same reference; vm is used only for the view mode test.
            var vm = br;

            if (this.Round != 0)
            {
                if (this.Round <= fight.TotalRounds || ((br.ShowThirdPlace && fight.ThirdPlace) && this.Round == fight.TotalRounds + 1))
                {
                    foreach (var s in this.Group.MemberShapes)
                    {
                        // In Report mode, NumRoundResultLabelViewModel labels are skipped and the
                        // report helper is used. In other modes, result labels are included and go
                        // through UpdateNumRoundLabelVisibility. Third-place labels are left alone
                        // in both cases.
                        if (vm.ViewMode == BracketViewMode.Report)
                        {
                            if (s is NumRoundLabelViewModel && !(s is NumRoundResultLabelViewModel))
                            {
                                var label = s as NumRoundLabelViewModel;
                                if ((label.GroupFlags & ShapeGroupFlags.IsThirdPlace) == ShapeGroupFlags.None)
                                {
                                    UpdateReportNumRoundLabelVisibility(label);
                                }
                            }
                        }
                        else if (s is NumRoundLabelViewModel)
                        {
                            var label = s as NumRoundLabelViewModel;
                            if ((label.GroupFlags & ShapeGroupFlags.IsThirdPlace) == ShapeGroupFlags.None)
                            {
                                UpdateNumRoundLabelVisibility(label);
                            }
                        }
                    }
                }
            }
        }

        #region Visibility helpers

        private void UpdateTeamNameLabelVisibility(IShape label)
        {
            // Only labels flagged IsTeam1 are changed; others keep their current visibility.
            if ((label.GroupFlags & ShapeGroupFlags.IsTeam1) != ShapeGroupFlags.None)
            {
                // This helper is reached only when Round exceeds TotalRounds, so Round 2 occurs
                // only when TotalRounds is 0 or 1. For example, with TotalRounds 1 and Round 2 the
                // label can be shown.
                if (Round == 2)
                {
                    var vm = Fight as FightModel;
                    var ownerCanvas = this.OwnerCanvas;
                    // Round here is the shape's round, while vm.Round is the fight's own round.
                    // The blue team must exist, and it qualifies if its Id is not -1. An Id of -1
                    // qualifies only in StandAlone view, or when the fight's round is TotalRounds
                    // + 1 and it has ThirdPlace set or its discipline has no third place.
                    var t = vm.TeamModelBlue != null && (vm.TeamModelBlue.Id != -1 || (vm.TeamModelBlue.Id == -1 && (ownerCanvas.ViewMode == BracketViewMode.StandAlone || (vm.Round == vm.TotalRounds + 1 && (vm.ThirdPlace || !vm.Discipline.HasThirdPlace)))));

                    if (t)
                    {
                        label.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        label.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    label.Visibility = Visibility.Hidden;
                }
            }
        }

        private void UpdateTeamInfoLabelVisibility(IShape label)
        {
            // This helper only ever makes IsTeam1 labels visible; it never hides anything.
            if ((label.GroupFlags & ShapeGroupFlags.IsTeam1) != ShapeGroupFlags.None)
            {
                 label.Visibility = Visibility.Visible;
            }
        }

        private void UpdateThirdPlaceTopLabelVisibility(IShape label)
        {
            var vm = Fight as FightModel;
            // The double negation leaves HasThirdPlace unchanged. The label shows only at
            // TotalRounds + 1 on a fight with ThirdPlace set whose discipline has third place.
            if (this.Round == vm.TotalRounds + 1 && vm.ThirdPlace && !!vm.Discipline.HasThirdPlace)
            {
                label.Visibility = Visibility.Visible;
            }
            else
            {
                label.Visibility = Visibility.Hidden;
            }

            // A fight without ThirdPlace ends with the label hidden regardless of the test above.
            if (vm.ThirdPlace == false)
            {
                label.Visibility = Visibility.Hidden;
            }
        }

        private void HideThirdPlaceBottomLabel(IShape label)
        {
            label.Visibility = Visibility.Hidden;
        }

        private void UpdateRoundInfoTopLabelVisibility(IShape label)
        {
            var vm = Fight as FightModel;
            var br = OwnerCanvas as IBracketViewModel;
            var vm2 = br;
            // The comparison with true on a negation equals the negation itself. The label shows
            // at TotalRounds + 1 only when third place is not in play for both the fight and the
            // canvas, or the discipline has no third place at all.
            if (this.Round == vm.TotalRounds + 1 && (vm.ThirdPlace == false || !vm.Discipline.HasThirdPlace == true) && (br.ShowThirdPlace == false || !vm.Discipline.HasThirdPlace == true))
            {
                // Statistics view keeps the label hidden even when the round conditions hold.
                if (vm2.ViewMode != BracketViewMode.Statistics)
                {
                    label.Visibility = Visibility.Visible;
                }
                else
                {
                    label.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                label.Visibility = Visibility.Hidden;
            }
        }

        private void UpdateRoundInfoBottomLabelVisibility(IShape label)
        {
            var vm = Fight as FightModel;
            var br = this.OwnerCanvas as IBracketViewModel;

            // The label shows only when the canvas shows third place, the fight has ThirdPlace and
            // the discipline has third place, and only at Round TotalRounds + 1.
            if ((br.ShowThirdPlace && vm.ThirdPlace && !!vm.Discipline.HasThirdPlace) && this.Round == vm.TotalRounds + 1)
            {
                label.Visibility = Visibility.Visible;
            }
            else
            {
                label.Visibility = Visibility.Hidden;
            }
        }

        private bool UpdateTeam1WinnerLabelVisibility(IShape s)
        {
            var r = Round;
            var vm = Fight as FightModel;
            var br = this.OwnerCanvas as IBracketViewModel;

            // When br is null, the nullable comparison is false and only the winner test decides.
            // With a canvas, a Team1ToWin of Winner shows the label even if the recorded winner
            // differs.
            if (r == vm.TotalRounds + 1 && ((br != null ? br.Team1ToWin == TeamRole.Winner : (bool?)null) == true || Fight.WinnerTeamModel == vm.TeamModelBlue))
            {
                s.Visibility = Visibility.Visible;
                // The return value mirrors the visibility set; ResolveRoundInfoFinalLabels ignores
                // it.
                return true;
            }
            else
            {
                s.Visibility = Visibility.Hidden;
                return false;
            }
        }

        private bool UpdateTeam1LooserLabelVisibility(IShape s)
        {
            var r = Round;
            var vm = Fight as FightModel;
            var br = this.OwnerCanvas as IBracketViewModel;

            // This can pass only at TotalRounds + 2 for disciplines without third place. Team1 is
            // then marked Looser by the canvas, or the fight's resolved loser is the blue team.
            if (r == (vm.TotalRounds + 2) && !vm.Discipline.HasThirdPlace && ((br != null ? br.Team1ToWin == TeamRole.Looser : (bool?)null) == true || Fight.ResolveLoserTeam() == vm.TeamModelBlue))
            {
                s.Visibility = Visibility.Visible;
                return true;
            }
            else
            {
                s.Visibility = Visibility.Hidden;
                return false;
            }
        }

        private void UpdateThirdPlaceWinnerLabelVisibility(IShape label)
        {
            var vm = Fight as FightModel;
            var br = this.OwnerCanvas as IBracketViewModel;

            // The winner test also accepts a canvas Team1ToWin of Winner in place of the recorded
            // winner being blue, after the same three third-place conditions as the bottom label.
            if ((br.ShowThirdPlace && vm.ThirdPlace && !!vm.Discipline.HasThirdPlace) && ((br != null ? br.Team1ToWin == TeamRole.Winner : (bool?)null) == true || vm.WinnerTeamModel == vm.TeamModelBlue))
            {
                label.Visibility = Visibility.Visible;
            }
            else
            {
                label.Visibility = Visibility.Hidden;
            }
        }

        private void UpdateThirdPlaceLooserLabelVisibility(IShape label)
        {
            var vm = Fight as FightModel;
            var br = this.OwnerCanvas as IBracketViewModel;

            // This test is the loser counterpart of the third-place winner test, comparing the
            // fight's resolved loser with the blue team. Unlike the winner version, it does not
            // check the discipline's HasThirdPlace.
            if (br.ShowThirdPlace && vm.ThirdPlace && (br.Team1ToWin == TeamRole.Looser || vm.ResolveLoserTeam() == vm.TeamModelBlue))
            {
                label.Visibility = Visibility.Visible;
            }
            else
            {
                label.Visibility = Visibility.Hidden;
            }           
        }

        private void UpdateReportNumRoundLabelVisibility(IShape label)
        {
            var vm = Fight as FightModel;
            var ownerCanvas = this.OwnerCanvas;


            // The label is considered only at TotalRounds + 1, or at any round in StandAlone view;
            // otherwise it is hidden.
            if (Round == ((FightModel)Fight).TotalRounds + 1 || ownerCanvas.ViewMode == BracketViewMode.StandAlone)
            {
                // ResolveNumRoundLabels calls this helper only in Report mode, so on that path
                // this branch applies whenever the outer test passes.
                if (ownerCanvas.ViewMode == BracketViewMode.Report || ownerCanvas.ViewMode == BracketViewMode.Statistics)
                {
                    label.Visibility = Visibility.Visible;
                }
                else
                {


                    // The flag test inside the predicate reads the label being updated, not the
                    // candidate. So the search yields the group's first result label when that
                    // label is flagged IsTeam1, and nothing otherwise.
                    var numRoundTopReportLabel = this.Group.MemberShapes.FirstOrDefault(s =>
                            {
                                return s is NumRoundLabelViewModel && s is NumRoundResultLabelViewModel &&
                                    (label.GroupFlags & ShapeGroupFlags.IsTeam1) != ShapeGroupFlags.None;
                            });
                    var numRoundTopReportLabelVison = numRoundTopReportLabel != null ? numRoundTopReportLabel.Visibility :
                        Visibility.Hidden;

                    // A missing result label counts as hidden. The label then shows exactly when
                    // the result label is not hidden, so the two are not visible at once.
                    if (numRoundTopReportLabelVison == Visibility.Hidden)
                    {
                        label.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        label.Visibility = Visibility.Hidden;
                    }
                }


            }
            else
            {
                label.Visibility = Visibility.Hidden;
            }
        }

        private bool UpdateTeam2WinnerLabelVisibility(IShape s)
        {
            var r = Round;
            var vm = Fight as FightModel;
            var br = this.OwnerCanvas as IBracketViewModel;

            // This test is the Team2 counterpart of the Team1 winner test: canvas Team2ToWin of
            // Winner, or the recorded winner being the red team, at TotalRounds + 1.
            if (r == vm.TotalRounds + 1 && ((br != null ? br.Team2ToWin == TeamRole.Winner : (bool?)null) == true || Fight.WinnerTeamModel == vm.TeamModelRed))
            {
                s.Visibility = Visibility.Visible;
                return true;
            }
            else
            {
                s.Visibility = Visibility.Hidden;
                return false;
            }
        }

        private void UpdateNumRoundLabelVisibility(IShape label)
        {
            var vm = Fight as FightModel;
            var ownerCanvas = this.OwnerCanvas;


            // This is the same decision as the report helper, used for non-Report modes where the
            // inner branch matters. StandAlone view passes at any round.
            if (Round == ((FightModel)Fight).TotalRounds + 1 || ownerCanvas.ViewMode == BracketViewMode.StandAlone)
            {
                if (ownerCanvas.ViewMode == BracketViewMode.Report || ownerCanvas.ViewMode == BracketViewMode.Statistics)
                {
                    label.Visibility = Visibility.Visible;
                }
                else
                {


                    // Result labels are also updated through this helper inside the same loop. The
                    // visibility read here can therefore already reflect a change made earlier in
                    // that pass, depending on member order.
                    var numRoundTopReportLabel = this.Group.MemberShapes.FirstOrDefault(s =>
                    {
                        return s is NumRoundLabelViewModel && s is NumRoundResultLabelViewModel &&
                            (label.GroupFlags & ShapeGroupFlags.IsTeam1) != ShapeGroupFlags.None;
                    });
                    var numRoundTopReportLabelVison = numRoundTopReportLabel != null ? numRoundTopReportLabel.Visibility :
                        Visibility.Hidden;

                    if (numRoundTopReportLabelVison == Visibility.Hidden)
                    {
                        label.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        label.Visibility = Visibility.Hidden;
                    }
                }
            }
            else
            {
                label.Visibility = Visibility.Hidden;
            }
        }

        #endregion
    }
}
