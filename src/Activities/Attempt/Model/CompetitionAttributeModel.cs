using GaldeDex.Data;
using GaldeDex.DataObjects.Model;
using GaldeDex.Model;

namespace GaldeDex.Activities.Attempt.Model
{
    public sealed partial class CompetitionAttributeModel :
        NotifyModifiedModel,
        IAttributeModel<CompetitionAttributeModel>
    {
        /// <summary>
        /// Taken from the lambda rather than a literal, so renaming AttemptCount keeps this name in
        /// step; computed once per type.
        /// </summary>
        private static readonly string AttemptCountPropertyNameInternal = ExpressionUtils.GetPropertyName<CompetitionAttributeModel>(m => m.AttemptCount);

        private static IDataTransferObjectFactory _dtoFactory = new DataTransferObjectFactory(typeof(CompetitionAttributeModel));

        /// <summary>
        /// Default constructor
        /// </summary>
        public CompetitionAttributeModel()
        {
            Init();
        }

        /// <summary>
        /// Finalizer
        /// </summary>
        ~CompetitionAttributeModel()
        {
        }
    }
}
