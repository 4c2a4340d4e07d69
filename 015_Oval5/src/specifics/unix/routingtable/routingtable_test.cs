using System;
using System.Xml.Serialization;

namespace Oval5.specifics.unix.routingtable
{
	/// <remarks/>
    [SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
	public class routingtable_test : oval_testType
	{
	}
}
