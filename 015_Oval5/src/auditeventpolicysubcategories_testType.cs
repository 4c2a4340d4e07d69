/*
 * Declares the test type for audit event policy subcategory tests; it adds nothing to
 * oval_testType and carries attributes so XmlSerializer can map it.
 */
using System.Xml.Serialization;
using pelsaTro.Common.Helper;
using Oval5.Common;
using Oval5.Items;
using System;
using System.Xml;
using System.Xml.Serialization;
using global::Common.Oval.Inteface;
using pelsaTro.Common.Helper;
using static Oval5.OvalEnum;
using Oval5.Common;
using Log = pelsaTro.Common.Log;
using global::Common.Target;

namespace Oval5
{
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute()]
	public class auditeventpolicysubcategories_testType : oval_testType {
	}
}
