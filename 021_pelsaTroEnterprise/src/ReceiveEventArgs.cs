/*
 * Carries one received message string as event data; handlers may overwrite it through the setter.
 */
using System;

namespace pelsaTro.Enterprise
{
	// Events for Client Code
	public class ReceiveEventArgs : EventArgs
	{
		private string _message;

		public ReceiveEventArgs(string message)
		{
			_message = message;
		}

		public string Message
		{
			get { return _message; }
			set { _message = value; }
		}
	}
}
