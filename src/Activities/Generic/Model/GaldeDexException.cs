using System;

namespace GaldeDex.Activities.Generic.Model
{
    /// <summary>
    /// A failed import of a file: the file, what went wrong and the import model that read it.
    /// </summary>
    internal class GaldeDexException : Exception
    {
        internal GaldeDexException(ImportModel importModel, string filePath, string message, Exception innerException)
            : base(string.Format("{0}: {1}: {2}", importModel.GetType().Name, filePath, message ?? innerException?.Message), innerException)
        {
        }
    }
}
