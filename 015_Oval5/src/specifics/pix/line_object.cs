/*
 * Collects the output of one show subcommand from a PixOSTarget over an SSH shell session and
 * stores each kept output line as a line_item. The subcommand text comes from show_subcommand and
 * must pass Oval5.Common.Common.ShowSubcommand before it is sent between the privilege and exit
 * commands. Once CollectedItems holds anything, later calls return COMPLETE_FLAG without
 * contacting the target.
 */
using System;
using global::Common.Target;
using pelsaTro.Common;
using System.Diagnostics;
using Oval5.Items;
using System.IO;
using static Oval5.OvalEnum;

namespace Oval5.specifics.pix
{
    public class line_object : oval_objectType
    {
        public EntityObjectStringType show_subcommand { get; set; }

        /// <summary>
        /// Returns NOT_COLLECTED_FLAG when show_subcommand is missing, the target is not a
        /// PixOSTarget, the subcommand is rejected or the command fails. It returns ERROR_FLAG
        /// after an exception and COMPLETE_FLAG otherwise.
        /// </summary>
        protected override Flag DoCollect(Target t, DefinitionReturn dr)
        {
            Flag flag = Flag.NOT_COLLECTED_FLAG;

            if (show_subcommand == null)
            {
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "pix_line_object({0}): show_subcommand is null.", t.IP);
                return flag;
            }

            if (!(t is PixOSTarget))
            {
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "pix_line_object({0}): target is not Cisco PIX.", t.IP);
                return flag;
            }

            PixOSTarget target = (PixOSTarget)t;

            // Items from an earlier call are reused unchanged, so a different show_subcommand set
            // after the first successful collection has no effect.
            if (this.CollectedItems.Count > 0)
            {
                dr.result = ResultEnumeration.TRUE_RESULT;
                return Flag.COMPLETE_FLAG;
            }

            try
            {
                // The steps are joined with carriage returns and sent as one shell input:
                // privileged mode, then paging off so the output is not split into pages, then the
                // subcommand, then exit.
                string strCommand = "enable\r" +                    // Switch to privileged mode
                                    "terminal pager 0\r";         // Set the terminal pager length

                string strSubcommand = Oval5.Common.Common.ShowSubcommand(show_subcommand.text);
                // A null return means the text was not accepted as a show command, and nothing is
                // sent to the target.
                if (strSubcommand == null)
                {
                    Log.Logger.TraceEvent(TraceEventType.Error, 0, "pix_line_object({0}): show_subcommand is not a show command.", target.IP);
                    return flag;
                }

                strCommand += strSubcommand;  // Execute command

                strCommand += "\rexit\r";                           // Exit from target

                string strOutput = null;
                uint i = target.SSH_Session.DoCommand(strCommand, pelsaTro.Common.Helper.SSH.MODE_SHELL, out strOutput);
                // A non-zero return or null output counts as failure; the full command string is
                // logged together with the return value.
                if (i != 0 || strOutput == null)
                {
                    Log.Logger.TraceEvent(TraceEventType.Error, 0,
                        "pix_line_object({0}): Cannot execute '{1}', retval = {2}.",
                        target.IP, strCommand, i);
                    return flag;
                }

                // COMPLETE_FLAG and TRUE_RESULT are set before parsing, so output with no usable
                // lines still completes, just with no items.
                flag = Flag.COMPLETE_FLAG;
                dr.result = ResultEnumeration.TRUE_RESULT;

                StringReader sr = new StringReader(strOutput);
                string result;
                while ((result = sr.ReadLine()) != null)
                {
                    result = result.Trim();
                    if (result.Length == 0) continue;

                    // Ignore lines beginning with '!'
                    if (result.StartsWith("!")) continue;

                    // Change show command's output into XML file
                    int itemId = target.GetNextItemId();
                    // Each kept line becomes its own item keyed by its numeric id, carrying the
                    // requested subcommand text and the trimmed line.
                    line_item it = new line_item(itemId, "", Datatype.STRING_TYPE, true, SCStatus.EXISTS_STATUS);
                    it.show_subcommand = new EntityItemStringType(show_subcommand.text);
                    it.config_line = new EntityItemStringType(result);
                    this.CollectedItems.Add(itemId.ToString(), it);
                }
            }
            catch (Exception e)
            {
                dr.result = ResultEnumeration.ERROR_RESULT;
                flag = Flag.ERROR_FLAG;

                Log.Logger.TraceEvent(TraceEventType.Error, 0, "pix_line_object({0}): {1}", target.IP, e.ToString());
            }

            return flag;
        }
    }
}
