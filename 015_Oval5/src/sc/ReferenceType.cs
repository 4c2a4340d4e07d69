/*
 * Points to a collected item through its item_ref attribute; the value is held as a string but
 * declared to XmlSerializer as an XML integer.
 */
using System.Xml.Serialization;

namespace Oval5.sc
{
    [XmlType(TypeName = "ReferenceType", Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
    public class ReferenceType
    {
        private string item_refField;

        [XmlAttribute(DataType = "integer")]
        public string item_ref
        {
            get { return this.item_refField; }
            set { this.item_refField = value; }
        }
    }
}
