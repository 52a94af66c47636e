namespace BatchProcess.Core
{
	#region Enums

	/// <summary>
	/// The different states the client connection can be in
	/// </summary>
	// NOTE: Do not set these values to anything, as they are kept the same as ServiceState
	//		 therefori the same ints are returned
	public enum ClientState
	{
		/// <summary>
		/// Client has closed
		/// </summary>
		Closed,

		/// <summary>
		/// Client is closing
		/// </summary>
		Closing,

		/// <summary>
		/// Client is in a faulted state
		/// </summary>
		Faulted,

		/// <summary>
		/// Client is connected
		/// </summary>
		Connected,

		/// <summary>
		/// Clieint is attempting to connect
		/// </summary>
		Connecting,

		/// <summary>
		/// Client failed login attempt
		/// </summary>
		FailedLogin,

		/// <summary>
		/// There is no service detected on the client
		/// </summary>
		NoServiceDetected,

		/// <summary>
		/// Communication fault occurred
		/// </summary>
		CommunicationFault
	}

	#endregion
}
