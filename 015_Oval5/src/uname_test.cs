/*
 * Declares the uname test type, which adds nothing to oval_testType.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using global::Common;

namespace Oval5
{
	[Serializable()]
	[System.Xml.Serialization.XmlTypeAttribute()]
	public class uname_test:oval_testType
	{
	}
}
