/*
 * Stores one account found by the SID collector, with its name, SID string and domain, each
 * written in the Windows system-characteristics namespace.
 */
using System;

using System.Xml.Serialization;
using Oval5.Items;


namespace Oval5
{
    /// <summary>
    /// Summary description for sid_itemType.
    /// </summary>
    [Serializable()]
    [XmlType]
    public class sid_itemType : ItemEntity
    {
        public sid_itemType()
        {
            // Always throws, so items are created only through the five-argument constructor.
            throw new NotImplementedException("This is only here to satisfy XML serialization requirement.");
        }

        /// <summary>
        /// Sets nothing beyond the base fields; the collector fills the three trustee properties
        /// afterward.
        /// </summary>
        public sid_itemType(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status)
        {}

        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemStringType trustee_name { get; set; }

        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemStringType trustee_sid { get; set; }

        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemStringType trustee_domain { get; set; }
    }
}
