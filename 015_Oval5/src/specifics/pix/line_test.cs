using System;
using static Oval5.OvalEnum;
using global::Common.Target;
using Oval5.Items;

namespace Oval5.specifics.pix
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.SerializableAttribute()]
    public class line_test : oval_testType
    {
    }
}
