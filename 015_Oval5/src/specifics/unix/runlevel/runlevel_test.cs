/*
 * Declares the runlevel test type; all of its behavior comes from oval_testType.
 */
using System;
using System.Xml.Serialization;

namespace Oval5.specifics.unix.runlevel
{
	[XmlType()]
	[Serializable]
	public class runlevel_test : oval_testType
	{
		public runlevel_test()
		{
		}
	}
}
