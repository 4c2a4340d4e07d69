using System;
using Common.Criteria;
using Common.Target;
using OvalEnum;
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
