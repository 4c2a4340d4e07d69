using System;
using System.Xml.Serialization;
using System.Diagnostics;
using pelsaTro.Common;
using Oval5.Items;
using global::Common.Target;

namespace Oval5
{
	/// <summary>
	/// The uname object has no entities: it collects the one uname_item of the Unix target
	/// over the target's SSH session.
	/// </summary>
	[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix", IsNullable = false), XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
	[Serializable]
	public class uname_object : oval_objectType
	{
		protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
		{
			OvalEnum.Flag flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
			UnixTarget ut = (UnixTarget)t;
			try
			{
				uname_item item = new uname_item(t.GetNextItemId(), string.Empty, OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
				item.machine_class = new EntityItemStringType(Uname(ut, "-m"));
				item.node_name = new EntityItemStringType(Uname(ut, "-n"));
				item.os_name = new EntityItemStringType(Uname(ut, "-s"));
				item.os_release = new EntityItemStringType(Uname(ut, "-r"));
				item.os_version = new EntityItemStringType(Uname(ut, "-v"));
				item.processor_type = new EntityItemStringType(Uname(ut, "-p"));
				collectedItems.Add(item.Id.ToString(), item);
				dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
				flag = OvalEnum.Flag.COMPLETE_FLAG;
			}
			catch (Exception e)
			{
				dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
				flag = OvalEnum.Flag.ERROR_FLAG;
				Log.Logger.TraceEvent(TraceEventType.Error, 0001, "uname_object({0}): {1}", t.IP, e.ToString());
			}
			return flag;
		}

		private static string Uname(UnixTarget ut, string option)
		{
			string output;
			uint retval = ut.SSH_Session.DoCommand("uname " + option, ut.SSH_Session.CommandMode, out output);
			if (0 != retval)
			{
				throw new ApplicationException("uname " + option + " failed: " + output);
			}
			return (output ?? string.Empty).Trim();
		}
	}

	[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix", IsNullable = false), XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
	[Serializable]
	public class uname_item : ItemEntity
	{
		public uname_item() { }
		public uname_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
			: base(id, value, datatype, isObjectEntity, status) { }

		public EntityItemStringType machine_class { get; set; }
		public EntityItemStringType node_name { get; set; }
		public EntityItemStringType os_name { get; set; }
		public EntityItemStringType os_release { get; set; }
		public EntityItemStringType os_version { get; set; }
		public EntityItemStringType processor_type { get; set; }
	}
}
