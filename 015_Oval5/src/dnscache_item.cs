/*
 * Holds one DNS cache record from a Unix target as an OVAL system-characteristics item: a domain
 * name, its TTL and its IP address. The item stores values only and can be written and read by
 * XmlSerializer. dnscache_object fills it during collection, and dnscache_state compares against
 * it.
 */
using System;
using System.Xml.Serialization;
using Oval5.Items;

namespace Oval5
{
    [Serializable()]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
    [XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix", IsNullable = false)]
    public class dnscache_item : ItemEntity
    {
        private EntityItemStringType m_domain_name;
        private EntityItemIntType m_ttl;
        private EntityItemIPAddressStringType m_ip_address;

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to rebuild the item from XML.
        /// </summary>
        public dnscache_item()
            : base()
        {
        }

        /// <summary>
        /// The collector uses this constructor, and status records whether a record was found.
        /// </summary>
        public dnscache_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status)
        {
        }

        public EntityItemStringType domain_name
        {
            get { return m_domain_name; }
            set { m_domain_name = value; }
        }

        public EntityItemIntType ttl
        {
            get { return m_ttl; }
            set { m_ttl = value; }
        }

        public EntityItemIPAddressStringType ip_address
        {
            get { return m_ip_address; }
            set { m_ip_address = value; }
        }
    }
}
