/*
 * Event data pairing an int Id with a message string; both are set by the constructor and stay
 * writable through their properties.
 */
using System;

namespace pelsaTro.Enterprise
{
	// Events for Server Code
	public class SeccommServerReceiveEventArgs : EventArgs
	{
		private int _id;
		private string _message;

		public SeccommServerReceiveEventArgs(int id, string message)
		{
			_id = id;
			_message = message;
		}

		public int Id
		{
			get { return _id; }
			set { _id = value; }
		}

		public string Message
		{
			get { return _message; }
			set { _message = value; }
		}
	}
}
