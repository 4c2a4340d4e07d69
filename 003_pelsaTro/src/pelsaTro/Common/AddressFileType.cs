/*
 * Root of the XML serialization for an addresses document, where each repeated address element
 * becomes one list entry.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace pelsaTro.Common
{
    [XmlRoot("addresses", IsNullable = false)]
    public class AddressFileType
    {
        [XmlElement("address")]
        public List<AddressType> addresses = new List<AddressType>();
    }
}
