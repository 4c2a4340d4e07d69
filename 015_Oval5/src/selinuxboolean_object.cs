using System;
using System.IO;
using System.Xml.Serialization;
using System.Diagnostics;
using pelsaTro.Common;
using Oval5.Items;
using global::Common.Target;

namespace Oval5
{
	/// <summary>
	/// Collects the SELinux booleans of a Linux target whose name matches the name entity,
	/// with their current and pending status read from /sys/fs/selinux/booleans over SSH.
	/// </summary>
	[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux", IsNullable = false), XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
	[Serializable]
	public class selinuxboolean_object : oval_objectType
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
				string command = "for f in /sys/fs/selinux/booleans/*; do [ -f \"$f\" ] && echo \"${f##*/} $(cat \"$f\")\"; done; true";
				uint retval = ut.SSH_Session.DoCommand(command, ut.SSH_Session.CommandMode, out output);
				if (0 != retval)
				{
					Log.Logger.TraceEvent(TraceEventType.Error, 0001, "selinuxboolean_object({0}): reading the booleans failed.", t.IP);
					return flag;
				}
				StringReader sr = new StringReader(output ?? string.Empty);
				string line;
				while ((line = sr.ReadLine()) != null)
				{
					// "<name> <current> <pending>"
					string[] f = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					if (f.Length < 3)
					{
						continue;
					}
					if (name != null && oval_testType.StringValueCompare(f[0], name.text, name._operation) != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						continue;
					}
					selinuxboolean_item item = new selinuxboolean_item(t.GetNextItemId(), string.Empty, OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
					item.name = new EntityItemStringType(f[0]);
					item.current_status = new EntityItemBoolType(f[1] == "1");
					item.pending_status = new EntityItemBoolType(f[2] == "1");
					collectedItems.Add(item.Id.ToString(), item);
				}
				if (collectedItems.Count == 0)
				{
					// nothing matched: one item that does not exist, as the other collectors report it
					selinuxboolean_item item = new selinuxboolean_item(t.GetNextItemId(), string.Empty, OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
					collectedItems.Add(item.Id.ToString(), item);
				}
				dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
				flag = OvalEnum.Flag.COMPLETE_FLAG;
			}
			catch (Exception e)
			{
				dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
				flag = OvalEnum.Flag.ERROR_FLAG;
				Log.Logger.TraceEvent(TraceEventType.Error, 0001, "selinuxboolean_object({0}): {1}", t.IP, e.ToString());
			}
			return flag;
		}
	}

	[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux", IsNullable = false), XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
	[Serializable]
	public class selinuxboolean_state : oval_stateType
	{
		public EntityStateStringType name { get; set; }
		public EntityStateBoolType current_status { get; set; }
		public EntityStateBoolType pending_status { get; set; }

		public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
		{
			OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;
			if (item.GetType() != typeof(selinuxboolean_item)) { return OvalEnum.ResultEnumeration.ERROR_RESULT; }
			try
			{
				selinuxboolean_item si = (selinuxboolean_item)item;
				if (name != null && (result = oval_testType.StringValueCompare(si.name.Value, name.text, name._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
				if (current_status != null && (result = oval_testType.BooleanValueCompare(si.current_status.BoolValue, current_status.Value, current_status._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
				if (pending_status != null && (result = oval_testType.BooleanValueCompare(si.pending_status.BoolValue, pending_status.Value, pending_status._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
			}
			catch (Exception e)
			{
				result = OvalEnum.ResultEnumeration.ERROR_RESULT;
				Log.Logger.TraceEvent(TraceEventType.Error, 0001, "selinuxboolean_state({0}): Error Compare: StateID:{1} , Exception:{2}", t.IP, id, e.ToString());
			}
			return result;
		}
	}

	[XmlType()]
	[Serializable]
	public class selinuxboolean_test : oval_testType
	{
	}
}
