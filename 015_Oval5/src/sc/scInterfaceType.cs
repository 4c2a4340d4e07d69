/*
 * Describes one network interface of the target as three optional string elements: name, IP
 * address and MAC address. GetSystemInfo fills one per interface the target reports, and any value
 * left null is left out of the XML by XmlSerializer.
 */
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Oval5.sc
{
    public class scInterfaceType
    {
        //=================
        //  XmlElements
        //=================
        [XmlElement("interface_name", typeof(string), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
        public string interface_name
        {
            get;
            set;
        }
        [XmlElement("ip_address", typeof(string), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
        public string ip_address
        {
            get;
            set;
        }
        [XmlElement("mac_address", typeof(string), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
        public string mac_address
        {
            get;
            set;
        }
        //=================
        //  EndXmlElements
        //=================
    }
}
