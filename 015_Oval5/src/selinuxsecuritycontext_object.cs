using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Diagnostics;
using pelsaTro.Common;
using Oval5.Items;
using Oval5.FileFinders;
using global::Common;
using global::Common.Target;

namespace Oval5
{
	/// <summary>
	/// Collects the SELinux security context of files (filepath, or path and filename) or of
	/// processes (pid) on a Linux target over SSH.
	/// </summary>
	[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux", IsNullable = false), XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
	[Serializable]
	public class selinuxsecuritycontext_object : oval_objectType
	{
		[XmlElement("behaviors", typeof(Oval5.Behaviors.FileBehaviors.FileBehaviors))]
		public Oval5.Behaviors.FileBehaviors.FileBehaviors behaviors { get; set; }

		[XmlElement("filepath", typeof(EntityObjectStringType))]
		public EntityObjectStringType filepath { get; set; }

		[XmlElement("path", typeof(EntityObjectStringType))]
		public EntityObjectStringType path { get; set; }

		[XmlElement("filename", typeof(EntityObjectStringType))]
		public EntityObjectStringType filename { get; set; }

		[XmlElement("pid", typeof(EntityObjectIntType))]
		public EntityObjectIntType pid { get; set; }

		protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
		{
			OvalEnum.Flag flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
			UnixTarget ut = (UnixTarget)t;
			try
			{
				if (pid != null)
				{
					string output;
					if (0 != ut.SSH_Session.DoCommand("ls /proc", ut.SSH_Session.CommandMode, out output))
					{
						return flag;
					}
					foreach (string entry in (output ?? string.Empty).Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
					{
						int p;
						if (!int.TryParse(entry, out p) || oval_testType.IntValueCompare(p, pid.IntValue, pid._operation) != OvalEnum.ResultEnumeration.TRUE_RESULT)
						{
							continue;
						}
						string context = Context(ut, "cat /proc/" + p + "/attr/current");
						if (context != null)
						{
							selinuxsecuritycontext_item item = NewItem(t, context);
							item.pid = new EntityItemIntType(p);
							collectedItems.Add(item.Id.ToString(), item);
						}
					}
				}
				else
				{
					BaseFileFinder finder = (BaseFileFinder)t.FileFinder;
					List<Pair<string, string>> files = (filepath != null) ? finder.SearchFiles(filepath)
						: finder.SearchFiles(path, filename, behaviors ?? new Oval5.Behaviors.FileBehaviors.FileBehaviors());
					foreach (Pair<string, string> file in files)
					{
						string full = string.IsNullOrEmpty(file.Second) ? file.First : file.First.TrimEnd('/') + "/" + file.Second;
						string context = Context(ut, "stat -c %C '" + full.Replace("'", "'\\''") + "'");
						if (context == null)
						{
							continue;
						}
						selinuxsecuritycontext_item item = NewItem(t, context);
						item.filepath = new EntityItemStringType(full);
						item.path = new EntityItemStringType(file.First);
						item.filename = new EntityItemStringType(file.Second);
						collectedItems.Add(item.Id.ToString(), item);
					}
				}
				if (collectedItems.Count == 0)
				{
					// nothing matched: one item that does not exist, as the other collectors report it
					selinuxsecuritycontext_item item = new selinuxsecuritycontext_item(t.GetNextItemId(), string.Empty, OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
					collectedItems.Add(item.Id.ToString(), item);
				}
				dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
				flag = OvalEnum.Flag.COMPLETE_FLAG;
			}
			catch (Exception e)
			{
				dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
				flag = OvalEnum.Flag.ERROR_FLAG;
				Log.Logger.TraceEvent(TraceEventType.Error, 0001, "selinuxsecuritycontext_object({0}): {1}", t.IP, e.ToString());
			}
			return flag;
		}

		private static string Context(UnixTarget ut, string command)
		{
			string output;
			if (0 != ut.SSH_Session.DoCommand(command, ut.SSH_Session.CommandMode, out output))
			{
				return null;
			}
			output = (output ?? string.Empty).Trim('\0', ' ', '\r', '\n');
			return output.Split(':').Length >= 3 ? output : null;
		}

		/// <summary>
		/// Splits "user:role:type[:low[-high]]", where a level is "sensitivity[:categories]".
		/// </summary>
		private static selinuxsecuritycontext_item NewItem(Target t, string context)
		{
			selinuxsecuritycontext_item item = new selinuxsecuritycontext_item(t.GetNextItemId(), string.Empty, OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
			string[] f = context.Split(new char[] { ':' }, 4);
			item.user = new EntityItemStringType(f[0]);
			item.role = new EntityItemStringType(f[1]);
			item.type = new EntityItemStringType(f[2]);
			string level = f.Length > 3 ? f[3] : string.Empty;
			string low = level, high = level;
			int dash = level.IndexOf('-');
			if (dash >= 0)
			{
				low = level.Substring(0, dash);
				high = level.Substring(dash + 1);
			}
			string[] l = low.Split(new char[] { ':' }, 2);
			string[] h = high.Split(new char[] { ':' }, 2);
			item.low_sensitivity = item.rawlow_sensitivity = new EntityItemStringType(l[0]);
			item.low_category = item.rawlow_category = new EntityItemStringType(l.Length > 1 ? l[1] : string.Empty);
			item.high_sensitivity = item.rawhigh_sensitivity = new EntityItemStringType(h[0]);
			item.high_category = item.rawhigh_category = new EntityItemStringType(h.Length > 1 ? h[1] : string.Empty);
			return item;
		}
	}

	[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux", IsNullable = false), XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux")]
	[Serializable]
	public class selinuxsecuritycontext_item : ItemEntity
	{
		public selinuxsecuritycontext_item() { }
		public selinuxsecuritycontext_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
			: base(id, value, datatype, isObjectEntity, status) { }

		public EntityItemStringType filepath { get; set; }
		public EntityItemStringType path { get; set; }
		public EntityItemStringType filename { get; set; }
		public EntityItemIntType pid { get; set; }
		public EntityItemStringType user { get; set; }
		public EntityItemStringType role { get; set; }
		public EntityItemStringType type { get; set; }
		public EntityItemStringType low_sensitivity { get; set; }
		public EntityItemStringType low_category { get; set; }
		public EntityItemStringType high_sensitivity { get; set; }
		public EntityItemStringType high_category { get; set; }
		public EntityItemStringType rawlow_sensitivity { get; set; }
		public EntityItemStringType rawlow_category { get; set; }
		public EntityItemStringType rawhigh_sensitivity { get; set; }
		public EntityItemStringType rawhigh_category { get; set; }
	}
}
