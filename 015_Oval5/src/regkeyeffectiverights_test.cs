using System;
using System.Xml.Serialization;

namespace Oval5 {
    ///<remarks/>
    [XmlTypeAttribute()]
    [Serializable()]
    public class regkeyeffectiverights_test : oval_testType {
    }

    ///<remarks/>
    [XmlTypeAttribute()]
    [Serializable()]
    public class regkeyeffectiverights53_test : oval_testType {
    }
}
