using System;

namespace Oval5 {

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class fileeffectiverights_testType : oval_testType {
        
    }


}
