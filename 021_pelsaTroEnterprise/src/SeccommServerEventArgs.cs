/*
 * Event data holding a single int Id, which stays writable after construction.
 */
using System;

namespace pelsaTro.Enterprise
{
	public class SeccommServerEventArgs : EventArgs
	{
		private int _id;

		public SeccommServerEventArgs(int id)
		{
			_id = id;
		}

		public int Id
		{
			get { return _id; }
			set { _id = value; }
		}
	}
}
