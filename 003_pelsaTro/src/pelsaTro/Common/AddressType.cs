/*
 * Maps one address XML element: the type attribute is converted to and from an enum through its
 * string value, omit is a boolean attribute, and the element text holds the address.
 */
using System.Xml.Serialization;
using System.Xml.Schema;

namespace pelsaTro.Common
{
    public class AddressType
    {
        [XmlIgnore]
        public AddressEnum _type = AddressEnum.single;

        [XmlAttribute(AttributeName = "type", DataType = "string")]
        public string mytype
        {
            // Returning null for unSet makes the serializer leave the type attribute out.
            get { return (_type != AddressEnum.unSet) ? StringEnum.GetStringValue(_type) : null; }
            set
            {
                _type = (AddressEnum)StringEnum.Parse(typeof(AddressEnum), value, true);
            }
        }

        [XmlAttribute(AttributeName = "omit", DataType = "boolean")]
        public bool omit;

        [XmlText()]
        public string Text;
    }
}
