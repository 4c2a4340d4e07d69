/*
 * Holds the expected values of an OVAL xinetd state and tests a collected xinetd_item against
 * them. Compare walks the thirteen entities in a fixed order, from protocol through disabled, and
 * skips any that are null. The first comparison that is not TRUE_RESULT becomes the answer, so
 * TRUE_RESULT means every set entity matched. String entities use StringValueCompare, port uses
 * IntValueCompare, and wait and disabled use BooleanValueCompare. Exceptions are logged with the
 * target IP and state id and turn into ERROR_RESULT.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Win32;
using global::Common;
using global::Common.Target;

using System.Diagnostics;
using pelsaTro.Common;

namespace Oval5
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5#unix", IsNullable=false)]
	[Serializable()]
	public  class xinetd_state
		:oval_stateType
	{
		private EntityStateStringType m_protocol;
	
		private EntityStateStringType m_service_name;
	
		private EntityStateStringType m_flags;
	
		private EntityStateStringType m_no_access;
	
		private EntityStateIPAddressStringType m_only_from;
	
		/// <summary>
		/// Compared numerically, unlike the string entities, using the IntValue of both the item
		/// and the state.
		/// </summary>
		private EntityStateIntType m_port;
	
		private EntityStateStringType m_server;
	
		private EntityStateStringType m_server_arguments;
	
		private EntityStateStringType m_socket_type;
	
		private EntityStateXinetdTypeStatusType m_type;
	
		private EntityStateStringType m_user;
	
		/// <summary>
		/// wait and disabled are compared as booleans against the item's BoolValue.
		/// </summary>
		private EntityStateBoolType m_wait;
	
		private EntityStateBoolType m_disabled;

	public EntityStateStringType protocol
	{
		get
		{
			return this.m_protocol;
		}
		set
		{
			this.m_protocol = value;
		}
	}

	public EntityStateStringType service_name
	{
		get
		{
			return this.m_service_name;
		}
		set
		{
			this.m_service_name = value;
		}
	}

	public EntityStateStringType flags
	{
		get
		{
			return this.m_flags;
		}
		set
		{
			this.m_flags = value;
		}
	}

	public EntityStateStringType no_access
	{
		get
		{
			return this.m_no_access;
		}
		set
		{
			this.m_no_access = value;
		}
	}

	public EntityStateIPAddressStringType only_from
	{
		get
		{
			return this.m_only_from;
		}
		set
		{
			this.m_only_from = value;
		}
	}

	public EntityStateIntType port
	{
		get
		{
			return this.m_port;
		}
		set
		{
			this.m_port = value;
		}
	}

	public EntityStateStringType server
	{
		get
		{
			return this.m_server;
		}
		set
		{
			this.m_server = value;
		}
	}

	public EntityStateStringType server_arguments
	{
		get
		{
			return this.m_server_arguments;
		}
		set
		{
			this.m_server_arguments = value;
		}
	}

	public EntityStateStringType socket_type
	{
		get
		{
			return this.m_socket_type;
		}
		set
		{
			this.m_socket_type = value;
		}
	}

	public EntityStateXinetdTypeStatusType type
	{
		get
		{
			return this.m_type;
		}
		set
		{
			this.m_type = value;
		}
	}

	public EntityStateStringType user
	{
		get
		{
			return this.m_user;
		}
		set
		{
			this.m_user = value;
		}
	}

	public EntityStateBoolType wait
	{
		get
		{
			return this.m_wait;
		}
		set
		{
			this.m_wait = value;
		}
	}

	public EntityStateBoolType disabled
	{
		get
		{
			return this.m_disabled;
		}
		set
		{
			this.m_disabled = value;
		}
	}


		public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
		{
			// TRUE_RESULT by default, so a state with no entities set matches any xinetd_item.
			OvalEnum.ResultEnumeration compare_result = OvalEnum.ResultEnumeration.TRUE_RESULT;
			// Only the exact type xinetd_item is compared; any other item, including a subclass,
			// gets ERROR_RESULT.
			if (item.GetType() != typeof(xinetd_item))
			{
				return OvalEnum.ResultEnumeration.ERROR_RESULT;
			}
			try
			{
				xinetd_item xinetd_item = (xinetd_item)item;
				// The item value comes first, the state text second, and the state's operation
				// decides the comparison. The first result other than TRUE_RESULT ends the method
				// without checking later entities.
				if(protocol != null )
				{
					compare_result = oval_testType.StringValueCompare(xinetd_item.protocol.Value,protocol.text,protocol._operation);
					if(compare_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return compare_result;
					}
				}
				if(service_name != null )
				{
					compare_result = oval_testType.StringValueCompare(xinetd_item.service_name.Value,service_name.text,service_name._operation);
					if(compare_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return compare_result;
					}
				}
				// The optional entities from here on may be null on the item when the
				// configuration lacked them. A state that sets such an entity then throws on the
				// item side and ends in ERROR_RESULT through the catch below.
				if(flags != null )
				{
					compare_result = oval_testType.StringValueCompare(xinetd_item.flags.Value,flags.text,flags._operation);
					if(compare_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return compare_result;
					}
				}
				if(no_access != null )
				{
					compare_result = oval_testType.StringValueCompare(xinetd_item.no_access.Value,no_access.text,no_access._operation);
					if(compare_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return compare_result;
					}
				}
				if(only_from != null )
				{
					compare_result = oval_testType.StringValueCompare(xinetd_item.only_from.Value,only_from.text,only_from._operation);
					if(compare_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return compare_result;
					}
				}
				if(port != null )
				{
					// An item whose port was never set, because it was absent or not an integer in
					// the configuration, makes this line throw, so the result is ERROR_RESULT
					// rather than FALSE_RESULT.
					compare_result = oval_testType.IntValueCompare(xinetd_item.port.IntValue,port.IntValue,port._operation);
					if(compare_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return compare_result;
					}
				}
				if(server != null )
				{
					compare_result = oval_testType.StringValueCompare(xinetd_item.server.Value,server.text,server._operation);
					if(compare_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return compare_result;
					}
				}
				if(server_arguments != null )
				{
					compare_result = oval_testType.StringValueCompare(xinetd_item.server_arguments.Value,server_arguments.text,server_arguments._operation);
					if(compare_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return compare_result;
					}
				}
				if(socket_type != null )
				{
					compare_result = oval_testType.StringValueCompare(xinetd_item.socket_type.Value,socket_type.text,socket_type._operation);
					if(compare_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return compare_result;
					}
				}
				if(type != null )
				{
					// The xinetd type entity is compared through its Value as a plain string.
					compare_result = oval_testType.StringValueCompare(xinetd_item.type.Value,type.text,type._operation);
					if(compare_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return compare_result;
					}
				}
				if(user != null )
				{
					compare_result = oval_testType.StringValueCompare(xinetd_item.user.Value,user.text,user._operation);
					if(compare_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return compare_result;
					}
				}
				if(wait != null )
				{
					// The item's BoolValue is set only from a yes or no value in the
					// configuration; otherwise the entity is null and the comparison throws.
					compare_result = oval_testType.BooleanValueCompare(xinetd_item.wait.BoolValue,wait.Value,wait._operation);
					if(compare_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return compare_result;
					}
				}
				if(disabled != null )
				{
					compare_result = oval_testType.BooleanValueCompare(xinetd_item.disabled.BoolValue,disabled.Value,disabled._operation);
					if(compare_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return compare_result;
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception in the chain is reported as ERROR_RESULT instead of propagating to
				// the caller.
				compare_result = OvalEnum.ResultEnumeration.ERROR_RESULT;
				Log.Logger.TraceEvent(TraceEventType.Error, 0,
					String.Format("xinetd_state({0}): Error Compare: StateID:{1} , Exception:{2}", t.IP, this.id,ex.ToString()));
			}

			// TRUE_RESULT when all set entities matched, or ERROR_RESULT after an exception.
			return compare_result;
		}

	}
}
