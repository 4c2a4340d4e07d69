/*
 * Serializable test type for isainfo that adds nothing to oval_testType.
 */
using System;
using System.Xml.Serialization;
using Oval5;

namespace Oval5
{
	[Serializable]
	[XmlType]
	public class isainfo_test : oval_testType
	{
	}//class
}//namespace
