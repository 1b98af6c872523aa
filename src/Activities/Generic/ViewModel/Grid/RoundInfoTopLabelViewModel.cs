/*
 * A label that shows the name of the bound fight's winning team. It refreshes that text whenever
 * the fight raises PropertyChanged.
 */
using GaldeDex.DataObjects.Model;
using System.ComponentModel;

namespace GaldeDex.Activities.Generic.ViewModel.Grid
{
    public class RoundInfoTopLabelViewModel : LabelViewModel
    {
        #region Ctor

        public RoundInfoTopLabelViewModel()
        {
            Init();
        }

        private void Init()
        {
            
        }

        #endregion

        private void Fight_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateRoundInfo();


        }

        /// <summary>
        /// The handler moves from the old fight to the new one, so only the current fight triggers
        /// refreshes, and Text is recomputed at once.
        /// </summary>
        protected override void OnFightChanged(IFightModel oldFight)
        {
            base.OnFightChanged(oldFight);

            if (oldFight != null)
                oldFight.PropertyChanged -= Fight_PropertyChanged;

            if (Fight != null)
                Fight.PropertyChanged += Fight_PropertyChanged;

            UpdateRoundInfo();
        }

        private void UpdateRoundInfo()
        {
            // If Fight is null, the member access throws and the empty catch leaves Text as it
            // was.
            try
            {
                Text = ((IFightModel)Fight).WinnerTeamModel?.Name;
            }
            catch
            {
            }
        }
    }
}
