/*
 * Collects running Unix processes over the target's SSH session and compares the collected items
 * against state constraints. process58_object runs a ps pipeline that awk filters on the requested
 * command_line and parses each row into a process58_item. It can then filter by pid, reads
 * loginuid and the SELinux label with extra commands for each process, and stores the items in
 * CollectedItems. process58_state later checks an item entity by entity and stops at the first
 * result that is not TRUE.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

using Oval5.Items;
using pelsaTro.Common;

namespace Oval5.specifics.unix.process58
{
	/// <summary>
	/// Adds exec_shield, loginuid, posix_capability, selinux_domain_label and session_id to the
	/// process attributes, and names the command attribute command_line; like the plain item it is
	/// a field-backed property bag for XmlSerializer.
	/// </summary>
	[Serializable()]
	[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix", IsNullable = false)]
	[XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
	public class process58_item : ItemEntity
	{
		#region properties
		private EntityItemStringType m_command_line;
		private EntityItemStringType m_exec_time;
		private EntityItemIntType m_pid;
		private EntityItemIntType m_ppid;
		private EntityItemIntType m_priority;
		private EntityItemIntType m_ruid;
		private EntityItemStringType m_scheduling_class;
		private EntityItemStringType m_start_time;
		private EntityItemStringType m_tty;
		private EntityItemIntType m_user_id;
		private EntityItemBoolType m_exec_shield;
		private EntityItemIntType m_loginuid;
		private EntityItemCapabilityType m_posix_capability;
		private EntityItemStringType m_selinux_domain_label;
		private EntityItemIntType m_session_id;
		#endregion

		/// <summary>
		/// The parameterless constructor lets XmlSerializer create the item; the other one forwards
		/// to ItemEntity and leaves every attribute null.
		/// </summary>
		public process58_item() : base() { }
		public process58_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status) : base(id, value, datatype, isObjectEntity, status) { }

		#region XML Serialization
		public EntityItemStringType command_line
		{
			get { return this.m_command_line; }
			set { this.m_command_line = value; }
		}

		public EntityItemStringType exec_time
		{
			get { return this.m_exec_time; }
			set { this.m_exec_time = value; }
		}

		public EntityItemIntType pid
		{
			get { return this.m_pid; }
			set { this.m_pid = value; }
		}

		public EntityItemIntType ppid
		{
			get { return this.m_ppid; }
			set { this.m_ppid = value; }
		}

		public EntityItemIntType priority
		{
			get { return this.m_priority; }
			set { this.m_priority = value; }
		}

		public EntityItemIntType ruid
		{
			get { return this.m_ruid; }
			set { this.m_ruid = value; }
		}

		public EntityItemStringType scheduling_class
		{
			get { return this.m_scheduling_class; }
			set { this.m_scheduling_class = value; }
		}

		public EntityItemStringType start_time
		{
			get { return this.m_start_time; }
			set { this.m_start_time = value; }
		}

		public EntityItemStringType tty
		{
			get { return this.m_tty; }
			set { this.m_tty = value; }
		}

		public EntityItemIntType user_id
		{
			get { return this.m_user_id; }
			set { this.m_user_id = value; }
		}

		public EntityItemBoolType exec_shield
		{
			get { return this.m_exec_shield; }
			set { this.m_exec_shield = value; }
		}

		public EntityItemIntType loginuid
		{
			get { return this.m_loginuid; }
			set { this.m_loginuid = value; }
		}

		public EntityItemCapabilityType posix_capability
		{
			get { return this.m_posix_capability; }
			set { this.m_posix_capability = value; }
		}

		public EntityItemStringType selinux_domain_label
		{
			get { return this.m_selinux_domain_label; }
			set { this.m_selinux_domain_label = value; }
		}

		public EntityItemIntType session_id
		{
			get { return this.m_session_id; }
			set { this.m_session_id = value; }
		}
		#endregion
	}

	/// <summary>
	/// Object read from XML: command_line selects processes and DoCollect requires it, while pid is
	/// an optional filter applied after parsing.
	/// </summary>
	public class process58_object : oval_objectType
	{
		[XmlElement("command_line", typeof(EntityObjectStringType))]
		public EntityObjectStringType command_line { get; set; }

		[XmlElement("pid", typeof(EntityObjectIntType))]
		public EntityObjectIntType pid { get; set; }

		#region Compare code

		/// <summary>
		/// Fits a value inside a double-quoted awk string that sits in a single-quoted shell
		/// argument. Backslashes are doubled first so that the backslashes added before double
		/// quotes are not doubled again; each single quote then becomes '\'' to close, escape and
		/// reopen the shell quote. Example: a"b'c becomes a\"b'\''c, and null becomes empty.
		/// </summary>
		private static string EscapeAwkString(string value)
		{
			string s = (value ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"");
			return s.Replace("'", "'\\''");
		}

		/// <summary>
		/// Prepares a value for an awk /.../ regex in the single-quoted shell argument: slashes are
		/// escaped so they cannot end the regex, single quotes get the '\'' treatment, and other
		/// regex characters keep their meaning. Example: usr/bin becomes usr\/bin.
		/// </summary>
		private static string EscapeAwkRegex(string value)
		{
			string s = (value ?? "").Replace("/", "\\/");
			return s.Replace("'", "'\\''");
		}

		/// <summary>
		/// Returns COMPLETE_FLAG with a TRUE result when collection ran, and NOT_COLLECTED_FLAG
		/// without setting dr.result when command_line is missing, its operation is unsupported or
		/// ps fails. Returns ERROR_FLAG when the main block throws. The UnixTarget cast runs
		/// outside the try, so a target of another type throws to the caller.
		/// </summary>
		protected override OvalEnum.Flag DoCollect(global::Common.Target.Target t, DefinitionReturn dr)
		{
			OvalEnum.Flag allCollected = OvalEnum.Flag.NOT_COLLECTED_FLAG;

			global::Common.Target.UnixTarget ut = (global::Common.Target.UnixTarget)t;

			// Items gathered by an earlier call are reused, and the target is not queried again.
			if (this.CollectedItems.Count > 0)
			{
				dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
				return OvalEnum.Flag.COMPLETE_FLAG;
			}

			// we expect command_line to be set
			if (this.command_line == null)
			{
				Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "process58_object({0}): command_line is null.", ut.IP);
				return allCollected;
			}

			try
			{
				// build command
				string awkOp;
				// Only equals, not equal and pattern match map to an awk test on the first field;
				// any other operation is logged and nothing is collected.
				if (this.command_line._operation == OvalEnum.Operation.EQUALS_OPERATION)
					awkOp = "awk '$1 == \"" + EscapeAwkString(this.command_line.text) + "\" { print $0 }'";
				else if (this.command_line._operation == OvalEnum.Operation.NOT_EQUAL_OPERATION)
					awkOp = "awk '$1 != \"" + EscapeAwkString(this.command_line.text) + "\" { print $0 }'";
				else if (this.command_line._operation == OvalEnum.Operation.PATTERN_MATCH_OPERATION)
					awkOp = "awk '$1 ~ /" + EscapeAwkRegex(this.command_line.text) + "/ { print $0 }'";
				else
				{
					Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "process58_object({0}): Invalid operation: {1}.", ut.IP, this.command_line._operation.ToString());
					return allCollected;
				}

				// The columns, in order (command, cputime, pid, ppid, pri, ruid, class,
				// start_time, tty, uid, sess), form the eleven-field layout the parser below
				// depends on; the redirect applies to the awk stage.
				string cmd = "ps -eo command,cputime,pid,ppid,pri,ruid,class,start_time,tty,uid,sess | " + awkOp + " 2>/dev/null";

				// execute command
				string cmdOutput = null;
				char[] delim = new char[] {' '};
				uint error = ut.SSH_Session.DoCommand(cmd, ut.SSH_Session.CommandMode, out cmdOutput);

				// A nonzero code from DoCommand ends collection with no items and no dr.result.
				if (error != 0)
				{
					Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "process58_object({0}): Cannot execute: {1}.", ut.IP, cmd);
					return allCollected;
				}

				// process result
				StringReader sr = new StringReader(cmdOutput);
				string line;
				while ((line = sr.ReadLine()) != null)
				{
					line = line.Trim();
					if (line.Length == 0)
						continue;

					// Spaces inside a command split it into extra tokens, so the last ten tokens
					// are taken as the fixed columns and off counts the extra leading ones.
					// Example: a 13-token row gives off = 2, so cputime is data[3], pid is data[4]
					// and sess is data[12]. Rows under 11 tokens cannot hold every column and are
					// skipped.
					string[] data = line.Split(delim, StringSplitOptions.RemoveEmptyEntries);
					if (data.Length < 11)
						continue;
					int off = data.Length - 11;

					// test command
					OvalEnum.ResultEnumeration r = oval_testType.StringValueCompare(data[0], this.command_line.text, this.command_line._operation);
					if (r != OvalEnum.ResultEnumeration.TRUE_RESULT)
						continue;

					int iId = ut.GetNextItemId();
					process58_item cItem = new process58_item(iId, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
					cItem.command_line = new EntityItemStringType(data[0]);
					cItem.exec_time = new EntityItemStringType(data[off + 1]);

					int pidNum;
					// The pid must parse; a row whose pid token is not an integer, such as a
					// heading row that passed the filter, is logged and dropped.
					try
					{
						pidNum = Convert.ToInt32(data[off + 2]);
					}
					catch (Exception ex)
					{
						Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "process58_object({0}): Parse Warning: {1}.", ut.IP, ex.ToString());
						continue;
					}

					// test pid
					if (this.pid != null)
					{
						r = oval_testType.IntValueCompare(pidNum, this.pid.IntValue, this.pid._operation);
						if (r != OvalEnum.ResultEnumeration.TRUE_RESULT)
							continue;
					}
					cItem.pid = new EntityItemIntType(pidNum);

					// ppid, priority, ruid and user_id are optional: a parse failure only logs a
					// warning and leaves that property null, and the item is kept.
					try
					{
						int ppidNum = Convert.ToInt32(data[off + 3]);
						cItem.ppid = new EntityItemIntType(ppidNum);
					}
					catch (Exception ex)
					{
						Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0, "process58_object({0}): Parse Warning: {1}.", ut.IP, ex.ToString());
					}

					try
					{
						int priorityNum = Convert.ToInt32(data[off + 4]);
						cItem.priority = new EntityItemIntType(priorityNum);
					}
					catch (Exception ex)
					{
						Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0, "process58_object({0}): Parse Warning: {1}.", ut.IP, ex.ToString());
					}

					try
					{
						int ruidNum = Convert.ToInt32(data[off + 5]);
						cItem.ruid = new EntityItemIntType(ruidNum);
					}
					catch (Exception ex)
					{
						Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0, "process58_object({0}): Parse Warning: {1}.", ut.IP, ex.ToString());
					}
					cItem.scheduling_class = new EntityItemStringType(data[off + 6]);
					cItem.start_time = new EntityItemStringType(data[off + 7]);
					cItem.tty = new EntityItemStringType(data[off + 8]);

					try
					{
						int uidNum = Convert.ToInt32(data[off + 9]);
						cItem.user_id = new EntityItemIntType(uidNum);
					}
					catch (Exception ex)
					{
						Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0, "process58_object({0}): Parse Warning: {1}.", ut.IP, ex.ToString());
					}
	
					// loginuid
					cmd = "cat /proc/" + pidNum.ToString() + "/loginuid 2>/dev/null" ;

					cmdOutput = null;
					error = ut.SSH_Session.DoCommand(cmd, ut.SSH_Session.CommandMode, out cmdOutput);

					if (error != 0)
					{
						Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0, "process58_object({0}): Cannot execute: {1}.", ut.IP, cmd);
					}
					else
					{
						try
						{
							// Parsed as unsigned and then cast to int, so a value above
							// int.MaxValue wraps negative and is not stored. Example: 3000000000
							// casts to -1294967296 and leaves loginuid null, while 1000 is stored
							// as 1000.
							uint loginuidNum = Convert.ToUInt32(cmdOutput);
							if ((int)loginuidNum >= 0)
								cItem.loginuid = new EntityItemIntType((int)loginuidNum);
						}
						catch (Exception ex)
						{
							Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0, "process58_object({0}): Parse Warning: {1}.", ut.IP, ex.ToString());
						}

					}

					// selinux label
					cmd = "cat /proc/" + pidNum.ToString() + "/attr/current 2>/dev/null" ;

					cmdOutput = null;
					error = ut.SSH_Session.DoCommand(cmd, ut.SSH_Session.CommandMode, out cmdOutput);

					if (error != 0)
						Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0, "process58_object({0}): Cannot execute: {1}.", ut.IP, cmd);
					else if (cmdOutput != null && cmdOutput.Length > 0)
					{
						// A label that is empty after trimming leaves selinux_domain_label null.
						cmdOutput = cmdOutput.Trim();
						if (cmdOutput.Length > 0)
						{
							cItem.selinux_domain_label = new EntityItemStringType(cmdOutput);
						}
					}

					// Unlike the other numeric columns, a session id that fails to parse drops the
					// whole item.
					try
					{
						int sessionNum = Convert.ToInt32(data[off + 10]);
						cItem.session_id = new EntityItemIntType(sessionNum);
					}
					catch (Exception ex)
					{
						Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0, "process58_object({0}): Parse Warning: {1}.", ut.IP, ex.ToString());
						continue;
					}

					// Items are added only after every check passes, keyed by the id's string
					// form.
					this.CollectedItems.Add(iId.ToString(), cItem);
				}

				// The result is TRUE and collection complete even when no row matched, so an empty
				// CollectedItems still counts as collected.
				dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
				allCollected = OvalEnum.Flag.COMPLETE_FLAG;

			}
			catch (Exception ex)
			{
				// Items added before the exception stay in CollectedItems, so a later call finds
				// them and returns TRUE and COMPLETE.
				dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
				allCollected = OvalEnum.Flag.ERROR_FLAG;
				Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "process58_object({0}): {1}", ut.IP, ex.ToString());
			}

			return allCollected;
		}

		#endregion

		public process58_object() : base() { }
	}

	/// <summary>
	/// Each entity, when present, constrains a collected process58_item; a null entity adds no
	/// constraint.
	/// </summary>
	[Serializable()]
	[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix", IsNullable = false)]
	[XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
	public class process58_state : oval_stateType
	{
		public EntityStateStringType command_line { get; set; }
		public EntityStateStringType exec_time { get; set; }
		public EntityStateIntType pid { get; set; }
		public EntityStateIntType ppid { get; set; }
		public EntityStateIntType priority { get; set; }
		public EntityStateIntType ruid { get; set; }
		public EntityStateStringType scheduling_class { get; set; }
		public EntityStateStringType start_time { get; set; }
		public EntityStateStringType tty { get; set; }
		public EntityStateIntType user_id { get; set; }
		public EntityStateBoolType exec_shield { get; set; }
		public EntityStateIntType loginuid { get; set; }
		public EntityStateCapabilityType posix_capability { get; set; }
		public EntityStateStringType selinux_domain_label { get; set; }
		public EntityStateIntType session_id { get; set; }

		/// <summary>
		/// Compares each non-null entity with the item's matching property in a fixed order and
		/// returns the first result that is not TRUE, or TRUE when none is set. An item that is not
		/// exactly a process58_item, subclasses included, yields ERROR. If the item's property is
		/// null, the dereference is caught and reported as ERROR_RESULT.
		/// </summary>
		public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity item)
		{
			OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;

			if (item.GetType() != typeof(process58_item))
				return OvalEnum.ResultEnumeration.ERROR_RESULT;

			try
			{
				process58_item it = (process58_item)item;

				if (this.command_line != null)
				{
					result = oval_testType.StringValueCompare(it.command_line.Value, this.command_line.text, this.command_line._operation);
					if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return result;
				}
				if (this.exec_time != null)
				{
					result = oval_testType.StringValueCompare(it.exec_time.Value, this.exec_time.text, this.exec_time._operation);
					if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return result;
				}
				if (this.pid != null)
				{
					result = oval_testType.IntValueCompare(it.pid.IntValue, this.pid.IntValue, this.pid._operation);
					if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return result;
				}
				if (this.ppid != null)
				{
					result = oval_testType.IntValueCompare(it.ppid.IntValue, this.ppid.IntValue, this.ppid._operation);
					if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return result;
				}
				if (this.priority != null)
				{
					result = oval_testType.IntValueCompare(it.priority.IntValue, this.priority.IntValue, this.priority._operation);
					if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return result;
				}
				if (this.ruid != null)
				{
					result = oval_testType.IntValueCompare(it.ruid.IntValue, this.ruid.IntValue, this.ruid._operation);
					if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return result;
				}
				if (this.scheduling_class != null)
				{
					result = oval_testType.StringValueCompare(it.scheduling_class.Value, this.scheduling_class.text, this.scheduling_class._operation);
					if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return result;
				}
				if (this.start_time != null)
				{
					result = oval_testType.StringValueCompare(it.start_time.Value, this.start_time.text, this.start_time._operation);
					if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return result;
				}
				if (this.tty != null)
				{
					result = oval_testType.StringValueCompare(it.tty.Value, this.tty.text, this.tty._operation);
					if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return result;
				}
				if (this.user_id != null)
				{
					result = oval_testType.IntValueCompare(it.user_id.IntValue, this.user_id.IntValue, this.user_id._operation);
					if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return result;
				}
				if (this.exec_shield != null)
				{
					result = oval_testType.BooleanValueCompare(it.exec_shield.BoolValue, this.exec_shield.Value, this.exec_shield._operation);
					if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return result;
				}
				if (this.loginuid != null)
				{
					result = oval_testType.IntValueCompare(it.loginuid.IntValue, this.loginuid.IntValue, this.loginuid._operation);
					if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return result;
				}
				if (this.posix_capability != null)
				{
					result = oval_testType.StringValueCompare(it.posix_capability.Value, this.posix_capability.text, this.posix_capability._operation);
					if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return result;
				}
				if (this.selinux_domain_label != null)
				{
					result = oval_testType.StringValueCompare(it.selinux_domain_label.Value, this.selinux_domain_label.text, this.selinux_domain_label._operation);
					if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return result;
				}
				if (this.session_id != null)
				{
					result = oval_testType.IntValueCompare(it.session_id.IntValue, this.session_id.IntValue, this.session_id._operation);
					if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return result;
				}
			}
			catch (Exception ex)
			{
				result = OvalEnum.ResultEnumeration.ERROR_RESULT;
				Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "process_state({0}): Error Compare: StateID:{1} , Exception:{2}", t.IP, this.id, ex.ToString());
			}

			return result;
		}
	}

	public class process58_test : oval_testType
	{

	}
}
