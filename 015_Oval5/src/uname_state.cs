/*
 * Holds the expected uname values of an OVAL unix state and tests a collected uname_item against
 * them. Compare checks the six entities in a fixed order, skips any that are left null, and
 * returns the first result that is not TRUE_RESULT. TRUE_RESULT therefore comes back only when
 * every entity that is set matches. An exception while comparing, such as a set entity whose
 * counterpart on the item is null, is logged with the target IP and state id and becomes
 * ERROR_RESULT.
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
	public  class uname_state
		:oval_stateType
	{
		private EntityStateStringType m_machine_class;
	
		private EntityStateStringType m_node_name;
	
		private EntityStateStringType m_os_name;
	
		private EntityStateStringType m_os_release;
	
		private EntityStateStringType m_os_version;
	
		private EntityStateStringType m_processor_type;

	public EntityStateStringType machine_class
	{
		get
		{
			return this.m_machine_class;
		}
		set
		{
			this.m_machine_class = value;
		}
	}

	public EntityStateStringType node_name
	{
		get
		{
			return this.m_node_name;
		}
		set
		{
			this.m_node_name = value;
		}
	}

	public EntityStateStringType os_name
	{
		get
		{
			return this.m_os_name;
		}
		set
		{
			this.m_os_name = value;
		}
	}

	public EntityStateStringType os_release
	{
		get
		{
			return this.m_os_release;
		}
		set
		{
			this.m_os_release = value;
		}
	}

	public EntityStateStringType os_version
	{
		get
		{
			return this.m_os_version;
		}
		set
		{
			this.m_os_version = value;
		}
	}

	public EntityStateStringType processor_type
	{
		get
		{
			return this.m_processor_type;
		}
		set
		{
			this.m_processor_type = value;
		}
	}

		public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
		{
			// Starts as TRUE_RESULT, so a state with no entities set matches any uname_item.
			OvalEnum.ResultEnumeration compare_result = OvalEnum.ResultEnumeration.TRUE_RESULT;
			// The check is on the exact runtime type, so even a subclass of uname_item gets
			// ERROR_RESULT instead of being compared.
			if (item.GetType() != typeof(uname_item))
			{
				return OvalEnum.ResultEnumeration.ERROR_RESULT;
			}
			try
			{
				uname_item uname_item = (uname_item)item;
				// The collected value goes first, the state's text second, and the state's
				// operation decides how they are compared. A result such as FALSE_RESULT or
				// ERROR_RESULT ends the method at once, and later entities are not checked.
				if(machine_class != null )
				{
					compare_result = oval_testType.StringValueCompare(uname_item.machine_class.Value,machine_class.text,machine_class._operation);
					if(compare_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return compare_result;
					}
				}
				if(node_name != null )
				{
					compare_result = oval_testType.StringValueCompare(uname_item.node_name.Value,node_name.text,node_name._operation);
					if(compare_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return compare_result;
					}
				}
				if(os_name != null )
				{
					compare_result = oval_testType.StringValueCompare(uname_item.os_name.Value,os_name.text,os_name._operation);
					if(compare_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return compare_result;
					}
				}
				if(os_release != null )
				{
					compare_result = oval_testType.StringValueCompare(uname_item.os_release.Value,os_release.text,os_release._operation);
					if(compare_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return compare_result;
					}
				}
				if(os_version != null )
				{
					compare_result = oval_testType.StringValueCompare(uname_item.os_version.Value,os_version.text,os_version._operation);
					if(compare_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return compare_result;
					}
				}
				if(processor_type != null )
				{
					compare_result = oval_testType.StringValueCompare(uname_item.processor_type.Value,processor_type.text,processor_type._operation);
					if(compare_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return compare_result;
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure in the chain, including reading Value from a null item entity, is
				// reported as ERROR_RESULT instead of propagating to the caller.
				compare_result = OvalEnum.ResultEnumeration.ERROR_RESULT;
				Log.Logger.TraceEvent(TraceEventType.Error, 0,
					String.Format("uname_state({0}): Error Compare: StateID:{1} , Exception:{2}", t.IP, this.id,ex.ToString()));
			}

			// Reached with TRUE_RESULT when every set entity matched, or with ERROR_RESULT after
			// an exception.
			return compare_result;
		}

	}
}
