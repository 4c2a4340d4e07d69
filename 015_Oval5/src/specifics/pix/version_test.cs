/*
 * Serializable test type in the pix namespace that only inherits oval_testType.
 */
using System;
using System.Xml.Serialization;

namespace Oval5.specifics.pix
{
	[Serializable]
	[XmlType]
	public class version_test : oval_testType
	{
	}//class
}//namespace
