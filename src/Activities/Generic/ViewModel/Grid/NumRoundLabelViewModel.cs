/*
 * A bold, centred label that shows the bound fight's total round count. Double-clicking it moves
 * its owning canvas up, but only when its group is flagged as an info label.
 */
using GaldeDex.DataObjects.Model;
using GaldeDex.Activities.Generic.MVVM;
using System.ComponentModel;
using System.Windows;

namespace GaldeDex.Activities.Generic.ViewModel.Grid
{
    public class NumRoundLabelViewModel : LabelViewModel
    {
        #region Ctor

        public NumRoundLabelViewModel()
        {
            Init();
        }

        /// <summary>
        /// Text is read from Fight once, at construction. When no fight is set yet, the
        /// null-conditional gives null text instead of throwing.
        /// </summary>
        private void Init()
        {
            //Setting up NumRoundLabel properties
            this.Text = Fight?.TotalRounds.ToString();
            this.FontSize = 4;
            this.FontWeight = FontWeights.Bold;
            this.XAlign = "Center";
            this.YAlign = "Middle";


            // Removing the handler before adding it keeps a single subscription even if Init runs
            // more than once.
            this.MouseDoubleClickAction -= OnMouseDoubleClick;
            this.MouseDoubleClickAction += OnMouseDoubleClick;

        }

        #endregion

        protected IFightGridViewModel ParentViewModel
        {
            get
            {
                return Parent as IFightGridViewModel;
            }
        }



        private void Fight_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        protected override void OnFightChanged(IFightModel oldFight)
        {
            base.OnFightChanged(oldFight);
        }

        protected override void OnMouseDoubleClick()
        {
            // Only groups flagged IsInfoLabel respond to a double-click; for any other group it
            // does nothing.
            if (Group.GroupFlags.HasFlag(ShapeGroupFlags.IsInfoLabel))
            {
                this.OwnerCanvas.MoveUp();
            }
        }
    }
}
