/*
 * Declares the SCCS test type; all of its behavior comes from oval_testType.
 */
using System;
using System.Xml.Serialization;

namespace Oval5
{
	[XmlType()]
	[Serializable]
	public class sccs_test : oval_testType
	{
		public sccs_test()
		{
		}
	}
}
