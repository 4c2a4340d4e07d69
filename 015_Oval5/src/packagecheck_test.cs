using System;

namespace Oval5
{
	/// <summary>
	/// This is a OVAL5 extended test for a Solaris system.  It is not a part of the
	/// OVAL standard, but rather, a vendor extension.
	/// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlType()]
    public class packagecheck_test : oval_testType
    {
    }
}
