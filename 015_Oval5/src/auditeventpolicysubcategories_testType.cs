using System.Xml.Serialization;
using pelsaTro.Common.Helper;
using Oval5.Common;
using Oval5.Items;
using System;
using System.Xml;
using System.Xml.Serialization;
using Common.Oval.Inteface;
using pelsaTro.Common.Helper;
using OvalEnum;
using Oval5.Common;
using Log = pelsaTro.Common.Log;
using Common.Target;
using Oval5.Common.StructuralCompare;
using Oval5.ValueTypes;

namespace Oval5
{
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute()]
	public class auditeventpolicysubcategories_testType : oval_testType {
	}
}
