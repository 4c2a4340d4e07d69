/*
 * Holds one network interface's attributes for the unix system-characteristics namespace, plus a
 * plain string holder. interface_item wraps each attribute in a typed item entity. interface_data
 * keeps raw strings, including an inet6_addr that interface_item has no field for. Calling Reset
 * on interface_data clears every string back to null, so one instance can be refilled for another
 * interface.
 */
namespace Oval5
{
    using System.Xml.Serialization;
    using Oval5;
    using Oval5.Items;
    using System;

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
    [System.Xml.Serialization.XmlRootAttribute("interface_item", Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix", IsNullable = false)]
    public class interface_item : ItemEntity
    {
        private EntityItemStringType m_name;
        private EntityItemInterfaceType m_type;
        private EntityItemStringType m_hardware_addr;
        /// <summary>
        /// inet_addr, broadcast_addr and netmask use the IP-address string entity type, while name,
        /// hardware_addr and flag use plain string entities.
        /// </summary>
        private EntityItemIPAddressStringType m_inet_addr;
        private EntityItemIPAddressStringType m_broadcast_addr;
        private EntityItemIPAddressStringType m_netmask;
        private EntityItemStringType m_flag;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor; all entities start as null.
        /// </summary>
        public interface_item() { }

        /// <summary>
        /// Passes id, value, datatype, object-entity flag and status unchanged to ItemEntity.
        /// </summary>
        public interface_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status)
        { }

        public EntityItemStringType name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public EntityItemInterfaceType type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public EntityItemStringType hardware_addr
        {
            get { return m_hardware_addr; }
            set { m_hardware_addr = value; }
        }

        public EntityItemIPAddressStringType inet_addr
        {
            get { return m_inet_addr; }
            set { m_inet_addr = value; }
        }

        public EntityItemIPAddressStringType broadcast_addr
        {
            get { return m_broadcast_addr; }
            set { m_broadcast_addr = value; }
        }

        public EntityItemIPAddressStringType netmask
        {
            get { return m_netmask; }
            set { m_netmask = value; }
        }

        public EntityItemStringType flag
        {
            get { return m_flag; }
            set { m_flag = value; }
        }
    }

    /// <summary>
    /// Internal to the assembly, with no serialization attributes. Its constructor calls Reset, so
    /// a new instance starts with every property null.
    /// </summary>
    class interface_data
    {
        public interface_data() { Reset(); }

        public void Reset()
        {
            name = null;
            type = null;
            hardware_addr = null;
            inet_addr = null;
            // inet6_addr is cleared along with the rest, even though interface_item has nowhere to
            // store it.
            inet6_addr = null;
            broadcast_addr = null;
            netmask = null;
            flag = null;
        }

        public string name { get; set; }
        public string type { get; set; }
        public string hardware_addr { get; set; }
        public string inet_addr { get; set; }
        public string inet6_addr { get; set; }
        public string broadcast_addr { get; set; }
        public string netmask { get; set; }
        public string flag { get; set; }

  }
}
