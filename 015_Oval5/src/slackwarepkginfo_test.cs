using System;
using global::Common.Target;
using static Oval5.OvalEnum;
using Oval5.Items;

using pelsaTro.Common;
using System.Xml.Serialization;

namespace Oval5 {
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.SerializableAttribute()]
    public class slackwarepkginfo_test : oval_testType {
    }
}
