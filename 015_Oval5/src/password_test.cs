/*
 * Password test type for XML binding, inheriting all logic from oval_testType.
 */
using System;
using System.Xml.Serialization;

using OvalEnum = Oval5.OvalEnum;

namespace Oval5
{
	[XmlType]
    [Serializable]
	public class password_test : oval_testType
	{
    }
}
