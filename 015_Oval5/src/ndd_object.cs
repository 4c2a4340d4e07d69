/*
 * Reads one ndd parameter of a named device from a Solaris target over SSH. DoCollect checks its
 * inputs and the target, gets instance numbers from GetDeviceInstances, and then calls
 * AddDeviceInstance once per instance, or once with -1 when none came back. Each successful query
 * adds one ndd_item to CollectedItems. A non-empty CollectedItems makes later calls return
 * complete without running anything.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Oval5.Items;

namespace Oval5
{
	public class ndd_object : oval_objectType
	{
		public EntityObjectStringType device { get; set; }
		public EntityObjectStringType parameter { get; set; }

		protected override OvalEnum.Flag DoCollect(global::Common.Target.Target t, DefinitionReturn dr)
		{
			OvalEnum.Flag flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
			global::Common.Target.UnixTarget ut = (global::Common.Target.UnixTarget)t;

			if (this.CollectedItems.Count > 0)
			{
				dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
				return OvalEnum.Flag.COMPLETE_FLAG;
			}

			if (this.device == null)
			{
				pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0,
					"ndd_object({0}): device is null.", ut.IP);
				return flag;
			}
			// The commands below prepend /dev/ themselves, so a device given as a path is refused.
			if (this.device.text.StartsWith("/"))
			{
				pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0,
					"ndd_object({0}): device '{1}' contains a pathname.", ut.IP, this.device.text);
				return flag;
			}

			if (this.parameter == null)
			{
				pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0,
					"ndd_object({0}): parameter is null.", ut.IP);
				return flag;
			}

			try
			{
				if (ut.Flavor != global::Common.Target.UnixTarget.UnixFlavor.SOLARIS)
				{
					pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0,
						"ndd_object({0}): target is not solaris.", ut.IP);
					return flag;
				}

				// Null means the lookup failed or listed nothing, so the device is read once
				// without selecting an instance.
				List<int> instances = GetDeviceInstances(ut);
				if (instances == null)
				{
					AddDeviceInstance(ut, -1);
				}
				else
				{
					foreach (int i in instances)
					{
						AddDeviceInstance(ut, i);
					}
				}

				// If no query stored an item, the flag stays NOT_COLLECTED_FLAG and dr.result is
				// left unchanged.
				if (this.CollectedItems.Count > 0)
				{
					flag = OvalEnum.Flag.COMPLETE_FLAG;
					dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
				}
			}
			catch (Exception x)
			{
				dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
				flag = OvalEnum.Flag.ERROR_FLAG;
				pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0,
					"ndd_object({0}): {1}", ut.IP, x.ToString());
			}

			return flag;
		}

		/**
		 * Wraps a value in single quotes so the remote shell takes it literally.
		 */
		private static string ShellQuote(string s)
		{
			// Each embedded single quote becomes quote, backslash, quote, quote, which ends and
			// reopens the literal: it's becomes 'it'\''s', and null becomes ''.
			return "'" + (s ?? "").Replace("'", "'\\''") + "'";
		}

		/// <summary>
		/// A negative instance means no instance is selected. Every failure is logged as a warning
		/// and stores nothing, so one bad instance does not stop the others.
		/// </summary>
		private void AddDeviceInstance(global::Common.Target.UnixTarget ut, int instance)
		{
			string c;
			string c_ret = null;
			uint c_retval;

			// The instance is set in its own command before the read. A set that prints anything
			// counts as failed, so nothing is stored for that instance.
			if (instance >= 0)
			{
				c = "ndd -set " + ShellQuote("/dev/" + this.device.text) + " instance " + instance.ToString();
				c_retval = ut.SSH_Session.DoCommand(c, ut.SSH_Session.CommandMode, out c_ret);
				if (c_retval != 0)
				{
					pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0,
						"ndd_object({0}): Cannot execute '{1}', retval = {2}.", ut.IP, c, c_retval);
					return;
				}
				c_ret = c_ret.Trim();
				if (c_ret.Length > 0)
				{
					pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0,
						"ndd_object({0}): '{1}', Unexpected response: {2}.", ut.IP, c, c_ret);
					return;
				}
			}

			// finally, execute (or re-execute) the actual 'ndd' command
			c = "ndd " + ShellQuote("/dev/" + this.device.text) + " " + ShellQuote(this.parameter.text);
			c_ret = null;
			c_retval = ut.SSH_Session.DoCommand(c, ut.SSH_Session.CommandMode, out c_ret);
			if (c_retval != 0)
			{
				pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0,
					"ndd_object({0}): Cannot execute '{1}', retval = {2}.", ut.IP, c, c_retval);
				return;
			}
			if (c_ret != null)
				c_ret = c_ret.Trim();
			// A read with empty output stores no item.
			if (c_ret == null || c_ret.Length == 0)
			{
				pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0,
					"ndd_object({0}): '{1}': No response.", ut.IP, c);
				return;
			}

			int id = ut.GetNextItemId();
			ndd_item ni = new ndd_item(id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
			ni.device = new EntityItemStringType(this.device.text);
			// For the -1 case the instance entity stays null.
			if (instance >= 0)
				ni.instance = new EntityItemIntType(instance);
			ni.parameter = new EntityItemStringType(this.parameter.text);
			ni.value2 = new EntityItemAnySimpleType(c_ret);

			this.CollectedItems.Add(id.ToString(), ni);
		}

		/**
		 * Gets the instances linked to the specified module name, if any, or NULL otherwise.
		 */
		private List<int> GetDeviceInstances(global::Common.Target.UnixTarget ut)
		{
			List<int> instances = null;

			// awk prints the second field of each /etc/path_to_inst line whose third field
			// matches, as a regex, the device name wrapped in double quotes; device e1000g makes
			// dev "e1000g".
			String c = "cat /etc/path_to_inst | awk -v dev=" + ShellQuote("\"" + this.device.text + "\"") + " '$3 ~ dev { print $2; }'";
			String c_ret = null;
			uint c_retval = ut.SSH_Session.DoCommand(c, ut.SSH_Session.CommandMode, out c_ret);
			if (c_retval != 0)
			{
				pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0,
					"ndd_object({0}): Cannot execute '{1}', retval = {2}.", ut.IP, c, c_retval);
				return null;
			}

			StringReader sr = new StringReader(c_ret);
			while (true)
			{
				String s = sr.ReadLine();
				if (s == null)
					break;
				s = s.Trim();
				if (s.Length == 0)
					continue;

				int instance = 0;
				// A line that is not an integer is logged and skipped, which drops only that line.
				try { instance = Convert.ToInt32(s); }
				catch (Exception x)
				{
					pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0,
						"ndd_object({0}): Cannot parse line: '{1}': {2}.", ut.IP, s, x.ToString());
					continue;
				}
				// The list is created on the first parsed number, so output with no integers
				// returns null rather than an empty list.
				if (instances == null)
					instances = new List<int>();
				instances.Add(instance);
			}
			return instances;
		}
	}//class
}//namespace
