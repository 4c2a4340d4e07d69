using System;
using System.IO;
using System.Xml.Serialization;
using System.Diagnostics;
using pelsaTro.Common;
using Oval5.Items;
using global::Common.Target;

namespace Oval5.specifics.unix.sysctl
{
	/// <summary>
	/// Collects the kernel parameters of a Unix target whose name matches the name entity,
	/// from "sysctl -a" over SSH.
	/// </summary>
	[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix", IsNullable = false), XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
	[Serializable]
	public class sysctl_object : oval_objectType
	{
		[XmlElement("name", typeof(EntityObjectStringType))]
		public EntityObjectStringType name { get; set; }

		protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
		{
			OvalEnum.Flag flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
			UnixTarget ut = (UnixTarget)t;
			try
			{
				string output;
				uint retval = ut.SSH_Session.DoCommand("sysctl -a 2>/dev/null", ut.SSH_Session.CommandMode, out output);
				if (0 != retval && string.IsNullOrEmpty(output))
				{
					Log.Logger.TraceEvent(TraceEventType.Error, 0001, "sysctl_object({0}): sysctl -a failed.", t.IP);
					return flag;
				}
				StringReader sr = new StringReader(output ?? string.Empty);
				string line;
				while ((line = sr.ReadLine()) != null)
				{
					// "name = value" (Linux) or "name: value" (BSD, Solaris)
					int sep = line.IndexOf(" = ");
					int len = 3;
					if (sep < 0)
					{
						sep = line.IndexOf(": ");
						len = 2;
					}
					if (sep <= 0)
					{
						continue;
					}
					string key = line.Substring(0, sep).Trim();
					if (name != null && oval_testType.StringValueCompare(key, name.text, name._operation) != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						continue;
					}
					sysctl_item item = new sysctl_item(t.GetNextItemId(), string.Empty, OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
					item.name = new EntityItemStringType(key);
					item.value = new EntityItemAnySimpleType(line.Substring(sep + len).Trim());
					collectedItems.Add(item.Id.ToString(), item);
				}
				if (collectedItems.Count == 0)
				{
					// nothing matched: one item that does not exist, as the other collectors report it
					sysctl_item item = new sysctl_item(t.GetNextItemId(), string.Empty, OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
					collectedItems.Add(item.Id.ToString(), item);
				}
				dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
				flag = OvalEnum.Flag.COMPLETE_FLAG;
			}
			catch (Exception e)
			{
				dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
				flag = OvalEnum.Flag.ERROR_FLAG;
				Log.Logger.TraceEvent(TraceEventType.Error, 0001, "sysctl_object({0}): {1}", t.IP, e.ToString());
			}
			return flag;
		}
	}

	[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix", IsNullable = false), XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
	[Serializable]
	public class sysctl_item : ItemEntity
	{
		public sysctl_item() { }
		public sysctl_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
			: base(id, value, datatype, isObjectEntity, status) { }

		public EntityItemStringType name { get; set; }
		public EntityItemAnySimpleType value { get; set; }
	}

	[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix", IsNullable = false), XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
	[Serializable]
	public class sysctl_state : oval_stateType
	{
		public EntityStateStringType name { get; set; }
		public EntityStateAnySimpleType value { get; set; }

		public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
		{
			OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;
			if (item.GetType() != typeof(sysctl_item)) { return OvalEnum.ResultEnumeration.ERROR_RESULT; }
			try
			{
				sysctl_item si = (sysctl_item)item;
				if (name != null && (result = oval_testType.StringValueCompare(si.name.Value, name.text, name._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
				if (value != null && (result = oval_testType.StringValueCompare(si.value.Value, value.text, value._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
			}
			catch (Exception e)
			{
				result = OvalEnum.ResultEnumeration.ERROR_RESULT;
				Log.Logger.TraceEvent(TraceEventType.Error, 0001, "sysctl_state({0}): Error Compare: StateID:{1} , Exception:{2}", t.IP, id, e.ToString());
			}
			return result;
		}
	}

	[XmlType()]
	[Serializable]
	public class sysctl_test : oval_testType
	{
	}
}
