/*
 * Serializable test type for ndd, with all behavior inherited from oval_testType.
 */
using System;
using System.Xml.Serialization;

namespace Oval5
{
	[Serializable]
	[XmlType]
	public class ndd_test : oval_testType
	{
	}//class
}//namespace
