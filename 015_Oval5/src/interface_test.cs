/*
 * Interface test type for XML binding, inheriting all logic from oval_testType.
 */
using System;
using System.Xml.Serialization;

using OvalEnum = Oval5.OvalEnum;

namespace Oval5
{
	[XmlType]
    [Serializable]
	public class interface_test : oval_testType
	{
    }
}
