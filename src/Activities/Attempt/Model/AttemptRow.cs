using System.ComponentModel;
using GaldeDex.Model;

namespace GaldeDex.Activities.Attempt.Model
{
	internal sealed partial class AttemptRow : 
		NotifyModifiedModel,
		IAttemptRow,
		IDataErrorInfo
	{
		#region Constructor & Initialization

		/// <summary>
		/// Default constructor
		/// </summary>
		public AttemptRow()
		{
			// All construction work goes through Init, so this constructor adds nothing of its
			// own.
			Init();
		}

		/// <summary>
		/// Finalizer
		/// </summary>
		~AttemptRow()
		{
		}

		#endregion
	}
}
