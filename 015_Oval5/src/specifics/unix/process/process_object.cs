/*
 * Collects running processes from a Unix target over SSH for this object's command entity.
 * DoCollect builds a ps listing piped through an awk filter on the first column and runs it
 * through the target's SSH session. It then splits each output line into a process_item and stores
 * the item in the inherited CollectedItems under its item id. EscapeAwkString prepares the command
 * text for embedding in that shell line. The outcome goes into dr.result as well as the returned
 * flag.
 */
using System;
using System.IO;

using pelsaTro.Common;
using global::Common.Target;
using Oval5.Items;

namespace Oval5.specifics.unix.process
{
	public class process_object : oval_objectType
	{
		[System.Xml.Serialization.XmlElement("command", typeof(EntityObjectStringType))]
		public EntityObjectStringType command { get; set; }
		protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
		{
			// This stays NOT_COLLECTED_FLAG for a null command, an unsupported operation or a
			// nonzero exit status, and dr.result is left untouched in those cases.
			OvalEnum.Flag rFlag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
			UnixTarget targ = (UnixTarget)t;

			// If items are already held, collection has run, so the ps command isn't sent again.
			if (CollectedItems.Count > 0)
			{
				dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
				return OvalEnum.Flag.COMPLETE_FLAG;
			}

			if (command == null)
			{
				Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "process_object({0}): command is null.", targ.IP);
				return rFlag;
			}
			try
			{
				string str;
				// Only equals, not equal and pattern match are supported, and they become awk's
				// ==, != and ~ on the first column.
				if (command._operation == OvalEnum.Operation.EQUALS_OPERATION)
				{
					str = "awk '$1 == \"" + EscapeAwkString(command.text) + "\" { print $0 }'";
				}
				else if (command._operation == OvalEnum.Operation.NOT_EQUAL_OPERATION)
				{
					str = "awk '$1 != \"" + EscapeAwkString(command.text) + "\" { print $0 }'";
				}
				else if (command._operation == OvalEnum.Operation.PATTERN_MATCH_OPERATION)
				{
					str = "awk '$1 ~ \"" + EscapeAwkString(command.text) + "\" { print $0 }'";
				}
				else
				{
					Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "process_object({0}): Invalid operation: {1}.", targ.IP, command._operation.ToString());
					return rFlag;
				}

				// The columns come in this order so the loop can read the nine fields after the
				// command from the end of each line; stderr is discarded.
				string cmd = "ps -eo command,cputime,pid,ppid,pri,ruid,class,start_time,tty,uid | "+str+" 2>/dev/null";

				string standardOut = null;
				char[] delimiter = new char[] { ' ' };
				uint commandResult = targ.SSH_Session.DoCommand(cmd, targ.SSH_Session.CommandMode, out standardOut);
				if (commandResult != 0)
				{
					Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "process_object({0}): Cannot execute: {1}.", targ.IP, cmd);
					return rFlag;
				}

				StringReader reader = new StringReader(standardOut);
				while (true)
				{
					string str2 = reader.ReadLine();
					if (str2 == null)
					{
						break;
					}

					str2 = str2.Trim();
					if (str2.Length == 0)
					{
						continue;
					}

					string[] pid_info = str2.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
					// A line with fewer than ten tokens can't hold every column, so it is skipped.
					if (pid_info.Length < 10)
					{
						continue;
					}
					// The command column may contain spaces, so off counts its extra tokens. For
					// "/usr/sbin/sshd -D 00:00:01 812 1 19 0 TS 10:15 ? 0" there are 11 tokens and
					// off is 1, so off+1 gives exec_time 00:00:01 and off+2 gives pid 812.
					int off = pid_info.Length - 10;

					// The first token is compared again with the engine's own string comparison,
					// so a line becomes an item only if it matches by those rules, whatever awk
					// let through.
					OvalEnum.ResultEnumeration compareResult = oval_testType.StringValueCompare(pid_info[0], command.text, command._operation);
					if (compareResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						continue;
					}

					int itemID = targ.GetNextItemId();
					process_item item = new process_item(itemID, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);

					item.command = new EntityItemStringType(pid_info[0]);
					item.exec_time = new EntityItemStringType(pid_info[off + 1]);
					// A value that fails to parse as an int is logged and left unset, and the item
					// is still stored.
					try { item.pid = new EntityItemIntType(Convert.ToInt32(pid_info[off + 2])); }
					catch (Exception ex) { Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0, "process_object({0}): Parse Warning: {1}.", targ.IP, ex.ToString()); }
					try { item.ppid = new EntityItemIntType(Convert.ToInt32(pid_info[off + 3])); }
					catch (Exception ex) { Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0, "process_object({0}): Parse Warning: {1}.", targ.IP, ex.ToString()); }
					try { item.priority = new EntityItemIntType(Convert.ToInt32(pid_info[off + 4])); }
					catch (Exception ex) { Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0, "process_object({0}): Parse Warning: {1}.", targ.IP, ex.ToString()); }
					try { item.ruid = new EntityItemIntType(Convert.ToInt32(pid_info[off + 5])); }
					catch (Exception ex) { Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0, "process_object({0}): Parse Warning: {1}.", targ.IP, ex.ToString()); }
					item.scheduling_class = new EntityItemStringType(pid_info[off + 6]);
					item.start_time = new EntityItemStringType(pid_info[off + 7]);
					item.tty = new EntityItemStringType(pid_info[off + 8]);
					try { item.user_id = new EntityItemIntType(Convert.ToInt32(pid_info[off + 9])); }
					catch (Exception ex) { Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0, "process_object({0}): Parse Warning: {1}.", targ.IP, ex.ToString()); }

					CollectedItems.Add(itemID.ToString(), item);
				}
				// If no line matched, the result is still true and complete, with no items.
				dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
				rFlag = OvalEnum.Flag.COMPLETE_FLAG;
			}
			catch (Exception e)
			{
				dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
				rFlag = OvalEnum.Flag.ERROR_FLAG;
				Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "process_object({0}): {1}", targ.IP, e.ToString());
			}
			return rFlag;
		}

		/// <summary>
		/// Backslashes are doubled first, so the backslashes added before double quotes aren't
		/// doubled again. Then double quotes are escaped for the awk string, and each single quote
		/// becomes '\'' to leave and re-enter the shell's single-quoted text. For a"b the result is
		/// a\"b, and null gives an empty string.
		/// </summary>
		private static string EscapeAwkString(string value)
		{
			if (value == null)
			{
				return "";
			}
			return value.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("'", "'\\''");
		}
	}
}
