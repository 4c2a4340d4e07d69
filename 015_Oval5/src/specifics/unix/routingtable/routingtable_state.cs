/*
 * Matches a collected routing table item against optional destination, gateway, interface name and
 * flags criteria. Compare checks the criteria that are set, in that order, and returns the first
 * result other than true. Unset criteria are skipped, so a state with none set yields true.
 */
using System;
using System.Xml.Serialization;

using Oval5.Items;
using pelsaTro.Common;

namespace Oval5.specifics.unix.routingtable
{
	/// <remarks/>
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
    [XmlRootAttribute(Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5#unix", IsNullable=false)]
	public class routingtable_state : oval_stateType
	{

		private EntityStateIPAddressType destinationField;

		private EntityStateIPAddressType gatewayField;

		/// <summary>
		/// A single state entity covers all flags, unlike the item's array of one entity per flag.
		/// </summary>
		private EntityStateRoutingTableFlagsType flagsField;

		private EntityStateStringType interface_nameField;

		public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity item)
		{
			OvalEnum.ResultEnumeration rEnum = OvalEnum.ResultEnumeration.TRUE_RESULT;
			Type itemType = item.GetType();
			// Anything but an exact routingtable_item, derived types included, gives an error
			// result at once.
			if (typeof(routingtable_item) != itemType)
			{
				return OvalEnum.ResultEnumeration.ERROR_RESULT;
			}

			try
			{
				routingtable_item ritem = (routingtable_item)item;
				if (destination != null)
				{
					// Addresses are compared as text through StringValueCompare, not as parsed IP
					// values.
					rEnum = oval_testType.StringValueCompare(ritem.destination.Value, destination.text, destination._operation);
					if (rEnum != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return rEnum;
				}

				if (gateway != null)
				{
					rEnum = oval_testType.StringValueCompare(ritem.gateway.Value, gateway.text, gateway._operation);
					if (rEnum != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return rEnum;
				}

				if (interface_name != null)
				{
					rEnum = oval_testType.StringValueCompare(ritem.interface_name.Value, interface_name.text, interface_name._operation);
					if (rEnum != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return rEnum;
				}

				if (flags != null)
				{
					// The item's flag entities are copied to their string values so the single
					// flags state entity can be checked against the whole list in one
					// StringArrayValueCompare call. A null flags array on the item throws and ends
					// as an error result.
					String[] flagValues = new String[ritem.flags.Length];
					int i = 0;
					foreach (EntityItemRoutingTableFlagsType currentFlag in ritem.flags)
					{
						flagValues[i] = currentFlag.Value;
						i++;
					}
					rEnum = oval_testType.StringArrayValueCompare(flagValues, this.flags.text, this.flags._operation);
					if (rEnum != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return rEnum;
				}
			}
			catch (Exception e)
			{
				// Exceptions, such as a missing item field, are logged with the state id and make
				// the result an error.
				rEnum = OvalEnum.ResultEnumeration.ERROR_RESULT;
				Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "routingtable_state({0}): Error Compare: StateID:{1} , Exception:{2}", t.IP, id, e.ToString());
			}

			return rEnum;
		}

		public EntityStateIPAddressType destination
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

		public EntityStateIPAddressType gateway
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

		public EntityStateRoutingTableFlagsType flags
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

		public EntityStateStringType interface_name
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
