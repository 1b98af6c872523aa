namespace GaldeDex.ViewModel
{
	/// <summary>
	/// The message a picker sends through the messenger with the chosen value.
	/// </summary>
	public class RequestEvent<TValue, TResult>
	{
		public RequestEvent(object sender)
		{
			Sender = sender;
		}

		public object Sender { get; private set; }

		public TValue Value { get; set; }
	}
}
