/*
 * Wraps one attempt model for a data-bound grid, mirroring its points and validating them before
 * writing them back. Setting Attempt copies the model's points into Points; each change of Points
 * runs the IDataErrorInfo indexer, and only points that pass are written to the model. The indexer
 * also sets IsValid as a side effect, so IsValid, CanProcess and Error report whatever the latest
 * indexer query found. PrevAttempt links to another proxy so a score can be rejected when the
 * earlier attempt already has one.
 */
using DevExpress.Mvvm;
using System;
using System.ComponentModel;
using System.Text;
using GaldeDex.DataObjects.Model;
using VgrSoft.Logging;

namespace GaldeDex.Activities.Attempt.Model
{
    class AttemptProxy : BindableBase, IAttemptProxy, System.ComponentModel.IDataErrorInfo
    {
        public AttemptProxy()
        {
            Init();
        }

        private void Init()
        { 
        }

        /// <summary>
        /// Source attempt model
        /// </summary>
        public IAttemptModel Attempt
        {
            get { return GetProperty(() => Attempt); }
            // SetProperty runs the callback only when the value really changes, so assigning the
            // same model again does not reload its points.
            set { SetProperty(() => Attempt, value, () => OnAttemptChanged(value)); }
        }

        /// <summary>
        /// True if data model is valid
        /// </summary>
        public bool IsValid
        {
            get { return GetProperty(() => IsValid); }
            set { SetProperty(() => IsValid, value); }
        }

        /// <summary>
        /// Attempt number
        /// </summary>
        public int Num
        {
            get { return GetProperty(() => Num); }
            set { SetProperty(() => Num, value); }
        }

        /// <summary>
        /// Points
        /// </summary>
        public double? Points
        {
            get { return GetProperty(() => Points); }
            set { SetProperty(() => Points, value, () => OnPointsChanged(value)); }
        }

        /// <summary>
        /// Previous attempt.
        /// </summary>
        public IAttemptProxy PrevAttempt
        {
            get { return GetProperty(() => PrevAttempt); }
            set { SetProperty(() => PrevAttempt, value); }
        }

        /// <summary>
        /// Computed once per type; the indexer compares column names against this string.
        /// </summary>
        private static readonly string PointsPropertyNameInternal = ExpressionUtils.GetPropertyName<AttemptProxy>(x => x.Points);

        public string PointsPropertyName
        {
            get { return PointsPropertyNameInternal; }
        }

        private void OnAttemptChanged(IAttemptModel oldAttempt)
        {
            if (Attempt != null)
            {
                // This goes through the Points setter, so OnPointsChanged runs too; because the
                // values are equal, IsDone is not raised by loading.
                Points = Attempt.Points;
            }
        }
        /// <summary>
        /// Points the validation accepts are written to the attempt, which is done once they differ
        /// from those it was read with; others stay in the cell only.
        /// </summary>
        private void OnPointsChanged(double? points)
        {
            // Querying the indexer here re-validates and updates IsValid before anything is
            // written.
            if (Attempt != null && string.IsNullOrEmpty(((System.ComponentModel.IDataErrorInfo)this)[PointsPropertyName]))
            {
                // With model points 4.0 and new points 4.5 IsDone becomes true, and the compound
                // OR keeps it true even if 4.0 is later restored.
                Attempt.IsDone |= Attempt.Points != points.Value;
                Attempt.Points = points.Value;
            }
        }

        public bool CanProcess()
        {
            // Reads the flag left by the last indexer query rather than validating again.
            return GetProperty(()=>IsValid);
        }

        #region IDataErrorInfo Members

        string System.ComponentModel.IDataErrorInfo.Error
        {
            get
            {
                // IsValid comes from an earlier query, and the line below queries again and
                // refreshes it.
                if (IsValid) return null;
                var builder = new StringBuilder();
                var p = this;
                builder.AppendLine(((System.ComponentModel.IDataErrorInfo)p)[PointsPropertyName]);
                return builder.ToString();
            }
        }
        string System.ComponentModel.IDataErrorInfo.this[string columnName]
        {
            get
            {
                string error = String.Empty;
                double? points = this.Points;
                IAttemptModel attempt = this.Attempt;
                // Starts pessimistic; only reaching the end sets it back to true.
                this.IsValid = false;
                if (attempt == null)
                {
                    error = "Модель попытки не определена";
                    return error;
                }
                if (points == null)
                {
                    // A missing score is an error only for the Points column; other columns fall
                    // through and count as valid.
                    switch (columnName)
                    {
                        case ("Points"):
                            error = "Не оценена";
                            return error;
                    }
                }
                else
                {
                    // With a coefficient of 5.0, a score of 6 is rejected for every column, not
                    // only Points.
                    if (points > attempt.CoeffComplexity)
                    {
                        error = String.Format ("Балл выше коэффициента технической сложности {0}", Attempt.CoeffComplexity);
                        return error;
                    }
                    if (columnName == "Points")
                    {
                        var prev = PrevAttempt;
                        if (prev != null)
                        {
                            // A previous score that is null or not above zero compares false, so a
                            // new score is allowed.
                            if (prev.Points > 0)
                            {
                                error = String.Format ("В попытке №{0} балл уже установлен {1}", prev.Num, prev.Points);
                                return error;
                            }
                        }
                    }
                }
                this.IsValid = true;
                return error;
            }
        }
        #endregion
    }

}
