/*
 * Holds one listening network server entry as collected from a Linux system, serialized in the
 * system-characteristics namespace and matched by inetlisteningservers_state.Compare. Each
 * property is a plain get/set over a private field with no validation or conversion.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using Oval5.Items;

namespace Oval5
{
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux")]
    [XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux", IsNullable = false)]
    public class inetlisteningserver_item : ItemEntity {

    /// <summary>
    /// Public parameterless constructor that XmlSerializer needs to create the item before filling
    /// its properties from elements.
    /// </summary>
    public inetlisteningserver_item() { }
    /// <summary>
    /// Passes id, value, datatype, the object-entity flag and collection status straight to
    /// ItemEntity; this constructor's own body sets none of the properties below.
    /// </summary>
    public inetlisteningserver_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
    : base(id, value, datatype, isObjectEntity, status) { }

        /// <summary>
        /// The two address entities use the IP-address entity type, while the full-address entities
        /// are plain strings, so the state side applies IP-aware comparison only to foreign_address
        /// and local_address.
        /// </summary>
        private EntityItemIPAddressStringType m_foreign_address;
        public EntityItemIPAddressStringType foreign_address {
            get { return this.m_foreign_address; }
            set { this.m_foreign_address = value; }
        }

        private EntityItemStringType m_foreign_full_address;
        public EntityItemStringType foreign_full_address {
            get { return this.m_foreign_full_address; }
            set { this.m_foreign_full_address = value; }
        }

        /// <summary>
        /// Port, pid and user id are integer entities whose IntValue the state reads; if one is
        /// left null while the state names it, Compare ends in ERROR_RESULT.
        /// </summary>
        private EntityItemIntType m_foreign_port;
        public EntityItemIntType foreign_port {
            get { return this.m_foreign_port; }
            set { this.m_foreign_port = value; }
        }

        private EntityItemIPAddressStringType m_local_address;
        public EntityItemIPAddressStringType local_address {
            get { return this.m_local_address; }
            set { this.m_local_address = value; }
        }

        private EntityItemStringType m_local_full_address;
        public EntityItemStringType local_full_address {
            get { return this.m_local_full_address; }
            set { this.m_local_full_address = value; }
        }

        private EntityItemIntType m_local_port;
        public EntityItemIntType local_port {
            get { return this.m_local_port; }
            set { this.m_local_port = value; }
        }

        private EntityItemIntType m_pid;
        public EntityItemIntType pid {
            get { return this.m_pid; }
            set { this.m_pid = value; }
        }

        private EntityItemStringType m_program_name;
        public EntityItemStringType program_name {
            get { return this.m_program_name; }
            set { this.m_program_name = value; }
        }

        private EntityItemStringType m_protocol;
        public EntityItemStringType protocol {
            get { return this.m_protocol; }
            set { this.m_protocol = value; }
        }

        private EntityItemIntType m_user_id;
        public EntityItemIntType user_id {
            get { return this.m_user_id; }
            set { this.m_user_id = value; }
        }
    } //inetlisteningserver_item
} //Oval5 namespace.
