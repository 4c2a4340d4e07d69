/*
 * Collects CatOS configuration lines by running one show subcommand over the target's SSH shell
 * and turning each meaningful output line into a line_item. DoCollect rejects a missing subcommand
 * or a non-CatOS target, and it reuses items already collected instead of running the command
 * again. Otherwise it sends an enable, terminal length 0, show, exit sequence and splits the
 * output into items keyed by their id.
 */
using System;
using System.Xml.Serialization;
using global::Common.Target;
using static Oval5.OvalEnum;
using System.IO;
using RetHelper;
using pelsaTro.Common;
using Oval5.Items;

namespace Oval5.specifics.catos
{
	public class line_object : oval_objectType
	{
		public EntityObjectStringType show_subcommand { get; set; }

		protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
		{
			OvalEnum.Flag ret_flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;

			if (show_subcommand == null)
			{
				Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0,
					"catos_line_object({0}): show_subcommand is null.", t.IP);
				return ret_flag; // NOT_COLLECTED
			}

			if (!(t is CatOSTarget))
			{
				Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0,
					"catos_line_object({0}): target is not CatOS.", t.IP);
				return ret_flag; // NOT_COLLECTED
			}

			CatOSTarget catTarget = (CatOSTarget)t;
			// A second call finds the items from the first call and reports success without
			// contacting the device.
			if (CollectedItems.Count > 0)
			{
				dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
				return OvalEnum.Flag.COMPLETE_FLAG;
			}

			try
			{
				//Execute the command.
				string per_command = "enable\r";
				// Each step ends in a carriage return, as a typed shell command would. Terminal
				// length 0 is sent before the show command so its output arrives without paging
				// prompts.
				per_command += "terminal length 0\r";
				string subcommand = Oval5.Common.Common.ShowSubcommand(show_subcommand.text);
				if (subcommand == null)
				{
					Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0,
						"catos_line_object({0}): show_subcommand is not a show command.", catTarget.IP);
					return ret_flag; // NOT_COLLECTED
				}
				per_command += subcommand;
				per_command += "\r";
				per_command += "exit\r";

				string outputRaw = null;
				uint retval = catTarget.SSH_Session.DoCommand(per_command, pelsaTro.Common.Helper.SSH.MODE_SHELL, out outputRaw);
				if (retval != 0 || outputRaw == null)
				{
					Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0,
						"catos_line_object({0}): Cannot execute '{1}', retval = {2}.",
						catTarget.IP, per_command, retval);
					return ret_flag; // NOT_COLLECTED
				}
				// Success is recorded before parsing. An exception while reading lines turns it
				// into ERROR_FLAG and ERROR_RESULT, but any items already added stay in
				// CollectedItems.
				ret_flag = OvalEnum.Flag.COMPLETE_FLAG;
				dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;

				string myLine = null;
				StringReader outputLongStr = new StringReader(outputRaw);
				while ((myLine = outputLongStr.ReadLine()) != null)
				{
					myLine = myLine.Trim();
					if (myLine.Length > 0)
					{
						// Blank lines and lines starting with "!" are skipped. Every other trimmed
						// line becomes one item that carries the requested subcommand text.
						if (!myLine.StartsWith("!"))
						{
							// myLine = one item.
							int itemId = catTarget.GetNextItemId();
							line_item item = new line_item(itemId, "", OvalEnum.Datatype.STRING_TYPE,
								true, OvalEnum.SCStatus.EXISTS_STATUS);
							item.show_subcommand = new EntityItemStringType(show_subcommand.text);
							item.config_line = new EntityItemStringType(myLine);

							CollectedItems.Add(itemId.ToString(), item);
						}
					}
				}
			}
			catch (Exception ex)
			{
				dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
				ret_flag = OvalEnum.Flag.ERROR_FLAG;
				Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "catos_line_object({0}): {1}", catTarget.IP, ex.ToString());
			}
			return ret_flag;
		}
	}
}
