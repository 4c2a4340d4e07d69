/*
 * Holds one routing table entry as a serializable system-characteristics item, made up of
 * destination, gateway, interface name and the list of flags, each kept in a backing field behind
 * a plain property.
 */
using System;
using System.Xml.Serialization;

using Oval5.Items;
using pelsaTro.Common;

namespace Oval5.specifics.unix.routingtable
{
	/// <remarks/>
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
    [XmlRootAttribute(Namespace="http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix", IsNullable=false)]
	public class routingtable_item : ItemEntity
	{

		private EntityItemIPAddressType destinationField;

		/// <summary>
		/// There is one entity per flag, and routingtable_state copies their values into a string
		/// array to compare them.
		/// </summary>
		private EntityItemRoutingTableFlagsType[] flagsField;

		/// <summary>
		/// Like destination, the gateway is an IP address entity, and routingtable_state compares
		/// it by its text.
		/// </summary>
		private EntityItemIPAddressType gatewayField;

		private EntityItemStringType interface_nameField;

        public EntityItemIPAddressType destination
        {
            get
            {
                return this.destinationField;
            }
            set
            {
                this.destinationField = value;
            }
        }

        public EntityItemIPAddressType gateway
        {
            get
            {
                return this.gatewayField;
            }
            set
            {
                this.gatewayField = value;
            }
        }

        /// <summary>
        /// No wrapper element is written, so each array entry appears as its own flags element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("flags")]
        public EntityItemRoutingTableFlagsType[] flags
        {
            get
            {
                return this.flagsField;
            }
            set
            {
                this.flagsField = value;
            }
        }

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
	}
}
