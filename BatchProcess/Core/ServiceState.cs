namespace BatchProcess.Core
{
	#region Enums

	/// <summary>
	/// The different states the Service can be in
	/// </summary>
	/// // NOTE: Do not set these values to anything, as they are kept the same as ClientState
	//		 therefori the same ints are returned
	public enum ServiceState
	{
		/// <summary>
		/// The Service is closed
		/// </summary>
		Closed,

		/// <summary>
		/// The Service is in the process of closing
		/// </summary>
		Closing,

		/// <summary>
		/// The Service is in a faulted state
		/// </summary>
		Faulted,

		/// <summary>
		/// The Service is open and ready
		/// </summary>
		Opened,

		/// <summary>
		/// The Service is in the process of opening; starting up
		/// </summary>
		Opening
	}

	#endregion
}
