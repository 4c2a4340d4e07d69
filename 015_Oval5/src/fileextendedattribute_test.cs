/*
 * Declares an empty serializable test type whose behavior is all inherited from oval_testType.
 */
using System;
using System.Xml.Serialization;
using Oval5;

namespace Oval5
{
    [Serializable]
	[XmlType]
    public class fileextendedattribute_test : oval_testType
	{
	}
}
