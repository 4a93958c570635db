using System;

namespace DortaRio.UI
{
	/// <summary>
	/// Summary description for ClientStateChangedEventArgs.
	/// </summary>
	public class ClientStateChangedEventArgs : EventArgs
	{
		/// <summary>
		/// User's current state after transition.
		/// </summary>
		private ClientState _CurrentState = ClientState.Unavailable;

		/// <summary>
		/// Default Constructor
		/// 
		/// Marked Private to disallow defaults and setting all params
		/// throughout the process.
		/// </summary>
		private ClientStateChangedEventArgs()
		{ }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="currentState"></param>
		public ClientStateChangedEventArgs(ClientState currentState)
		{
			// The state is fixed at construction and exposed read-only, so one handler cannot
			// change what another sees through the same args.
			this._CurrentState = currentState;
		}

		/// <summary>
		/// Provides access to the current state after the intended transition
		/// </summary>
		public ClientState CurrentState
		{
			get { return this._CurrentState; }
		}
	}
}
