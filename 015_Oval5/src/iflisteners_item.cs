/*
 * Describes one listener record on a Linux network interface as a serializable item. It carries
 * the interface name, protocol, hardware address, program name, process id and user id, each
 * wrapped in an item entity type. Each property only reads or writes its backing field, and the
 * XML attributes place the class in the Linux system-characteristics namespace.
 */
using System;
using System.Xml.Serialization;
using global::Common.Target;
using Oval5.Items;

namespace Oval5
{
    [Serializable()]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux")]
    [XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux", IsNullable = false)]
    public class iflisteners_item : ItemEntity
    {
        private EntityItemStringType interface_nameField;

        /// <summary>
        /// The protocol has its own entity type rather than a plain string entity.
        /// </summary>
        private EntityItemProtocolType protocolField;

        private EntityItemStringType hw_addressField;

        private EntityItemStringType program_nameField;

        /// <summary>
        /// The process id is the only integer entity; the other values are strings apart from
        /// protocol.
        /// </summary>
        private EntityItemIntType pidField;

        private EntityItemStringType user_idField;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor and then fills the object through its
        /// public properties.
        /// </summary>
        public iflisteners_item() { }
        /// <summary>
        /// Passes id, value, datatype, object-entity flag and status to ItemEntity unchanged.
        /// </summary>
        public iflisteners_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status) :
            base(id, value, datatype, isObjectEntity, status) { }

        public EntityItemStringType interface_name
        {
            get
            {
                return this.interface_nameField;
            }
            set
            {
                this.interface_nameField = value;
            }
        }

        public EntityItemProtocolType protocol
        {
            get
            {
                return this.protocolField;
            }
            set
            {
                this.protocolField = value;
            }
        }

        public EntityItemStringType hw_address
        {
            get
            {
                return this.hw_addressField;
            }
            set
            {
                this.hw_addressField = value;
            }
        }

        public EntityItemStringType program_name
        {
            get
            {
                return this.program_nameField;
            }
            set
            {
                this.program_nameField = value;
            }
        }

        public EntityItemIntType pid
        {
            get
            {
                return this.pidField;
            }
            set
            {
                this.pidField = value;
            }
        }

        public EntityItemStringType user_id
        {
            get
            {
                return this.user_idField;
            }
            set
            {
                this.user_idField = value;
            }
        }
    }
}
