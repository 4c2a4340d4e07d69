/*
 * Holds the expected values of an interface check and tests a collected interface_item against
 * them. Compare checks each state entity that is set, in a fixed order: name, type, hardware_addr,
 * inet_addr, broadcast_addr, netmask and flag. It returns the first result that is not TRUE.
 * Entities left unset are not checked, so a state with none set yields TRUE.
 */
using System;
using System.Xml.Serialization;
using System.Diagnostics;
using pelsaTro.Common;
using Oval5.Common;

using OvalEnum = Oval5.OvalEnum;
using Oval5.Items;
using global::Common.Target;

namespace Oval5
{
	/// <summary>
	/// Deserialized from the unix definitions namespace. Each public property wraps its private
	/// field with no extra logic.
	/// </summary>
	[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix", IsNullable = false)]
	[Serializable]
	[XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
	public class interface_state : oval_stateType
	{
		#region Private data members
		private EntityStateStringType m_name;
		private EntityStateInterfaceType m_type;
		private EntityStateStringType m_hardware_addr;
		private EntityStateIPAddressStringType m_inet_addr;
		private EntityStateIPAddressStringType m_broadcast_addr;
		private EntityStateIPAddressStringType m_netmask;
		private EntityStateStringType m_flag;
        #endregion

        #region Public properties
        public EntityStateStringType name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        public EntityStateInterfaceType type
        {
            get { return m_type; }
            set { m_type = value; }
        }
        public EntityStateStringType hardware_addr
        {
            get { return m_hardware_addr; }
            set { m_hardware_addr = value; }
        }
        public EntityStateIPAddressStringType inet_addr
        {
            get { return m_inet_addr; }
            set { m_inet_addr = value; }
        }
        public EntityStateIPAddressStringType broadcast_addr
        {
            get { return m_broadcast_addr; }
            set { m_broadcast_addr = value; }
        }
        public EntityStateIPAddressStringType netmask
        {
            get { return m_netmask; }
            set { m_netmask = value; }
        }
        public EntityStateStringType flag
        {
            get { return m_flag; }
            set { m_flag = value; }
		}
        #endregion

        #region Public methods
        /// <summary>
        /// Compares in the order of the blocks below and stops at the first FALSE or other non-TRUE
        /// result, so later entities are not looked at.
        /// </summary>
        override public OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
        {
            OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;

            // The type check is exact, so anything other than a plain interface_item gives ERROR.
            if (item.GetType() != typeof(interface_item))
                return OvalEnum.ResultEnumeration.ERROR_RESULT;

            try
            {
                interface_item Item = (interface_item)item;

                // name
                if (this.name != null)
                {
                    // If the item lacks an entity that the state sets, reading its Value throws,
                    // and the catch below turns that into ERROR_RESULT.
                    result = oval_testType.StringValueCompare(Item.name.Value, this.name.text, this.name._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                // type
                if (this.type != null)
                {
                    // The interface type is compared as text, using the same string comparison as
                    // the other entities.
                    result = oval_testType.StringValueCompare(Item.type.Value, this.type.text, this.type._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                // hardware_addr
                if (this.hardware_addr != null)
                {
                    result = oval_testType.StringValueCompare(Item.hardware_addr.Value, this.hardware_addr.text, this.hardware_addr._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

				// inet_addr
				if (this.inet_addr != null)
				{
                    result = oval_testType.StringValueCompare(Item.inet_addr.Value, this.inet_addr.text, this.inet_addr._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
				}

				// broadcast_addr
				if (this.broadcast_addr != null)
				{
                    result = oval_testType.StringValueCompare(Item.broadcast_addr.Value, this.broadcast_addr.text, this.broadcast_addr._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
				}

				// netmask
				if (this.netmask != null)
				{
                    result = oval_testType.StringValueCompare(Item.netmask.Value, this.netmask.text, this.netmask._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
				}

                // flag
                if (this.flag != null)
                {
                    result = oval_testType.StringValueCompare(Item.flag.Value, this.flag.text, this.flag._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
            }
            catch (Exception eCom)
            {
                // Logs the target and this state's id, so a failing comparison can be traced to
                // its definition.
                result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                
                Log.Logger.TraceEvent(
                    TraceEventType.Error,
                    0,
                    "interface_state({0}): Error Compare: StateID:{1} , Exception:{2}",
                    t.IP,
                    this.id,
                    eCom.ToString());
            }
            // Still TRUE here when every set entity matched or no entity was set.
            return result;
        }
        #endregion
	}
}
