using System;
using System.Xml.Serialization;

namespace Oval5
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.SerializableAttribute()]    
    public class patch54_test : oval_testType {
    }
}
