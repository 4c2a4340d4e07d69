/*
 * Carries one collected xinetd service entry as OVAL system-characteristics data, with one
 * nullable entity per attribute and plain property accessors. xinetd_object creates these with the
 * five-argument constructor. It sets service_name and protocol on every existing entry and fills
 * the other entities only when the configuration supplies them, so any of those may be null.
 * xinetd_state then reads them in its Compare.
 */
using System;
using System.Xml.Serialization;


using global::Common;
using global::Common.Target;

using Oval5.Items;

using pelsaTro.Common;

namespace Oval5
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix", IsNullable=false)]
	[Serializable()]
	public  class xinetd_item
		:ItemEntity
	{
	
			private EntityItemStringType m_protocol;
	
			private EntityItemStringType m_service_name;
	
			private EntityItemStringType m_flags;
	
			private EntityItemStringType m_no_access;
	
			private EntityItemIPAddressStringType m_only_from;
	
			/// <summary>
			/// Set only when the port attribute parses as a single integer.
			/// </summary>
			private EntityItemIntType m_port;
	
			private EntityItemStringType m_server;
	
			private EntityItemStringType m_server_arguments;
	
			private EntityItemStringType m_socket_type;
	
			private EntityItemXinetdTypeStatusType m_type;
	
			private EntityItemStringType m_user;
	
			/// <summary>
			/// wait and disabled are set only for the values yes or no, compared without regard to
			/// case; any other value leaves them null.
			/// </summary>
			private EntityItemBoolType m_wait;
	
			private EntityItemBoolType m_disabled;
	
    
		/// <summary>
		/// Parameterless constructor, which XML serialization needs to create an instance before it
		/// sets the properties.
		/// </summary>
		public xinetd_item()
			:base()
        {
        }
    
		/// <summary>
		/// Passes id, value, datatype, the object-entity flag and the collection status to
		/// ItemEntity. xinetd_object uses EXISTS_STATUS for a found service and
		/// DOES_NOT_EXIST_STATUS for the placeholder it adds when nothing matched.
		/// </summary>
		public xinetd_item(int id, String value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
			:base(id, value, datatype, isObjectEntity, status)
        {
        }

	public EntityItemStringType protocol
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

	public EntityItemStringType service_name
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

	public EntityItemStringType flags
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

	public EntityItemStringType no_access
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

	public EntityItemIPAddressStringType only_from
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

	public EntityItemIntType port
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

	public EntityItemStringType server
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

	public EntityItemStringType server_arguments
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

	public EntityItemStringType socket_type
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

	public EntityItemXinetdTypeStatusType type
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

	public EntityItemStringType user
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

	public EntityItemBoolType wait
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

	public EntityItemBoolType disabled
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
        
	}
}
