/*
 * Collects one SMF service item from a Solaris target over SSH for the service named by the fmri
 * entity. DoCollect runs two remote commands in order. First, svcs -l supplies the fmri, name and
 * state, which AddServiceValue picks out line by line into a dictionary. Then a filtered svcprop
 * supplies the protocol, run-as user, executable and arguments. QuoteShellArgument single-quotes
 * the fmri before it is spliced into each command, and the finished item goes into CollectedItems,
 * whose non-empty state makes later calls return at once.
 */
using System;
using System.Collections.Generic;
using System.IO;

using pelsaTro.Common;
using global::Common;
using global::Common.Target;

using Oval5;

namespace Oval5
{
    public class smf_object : oval_objectType
    {
        /// <summary>
        /// Service identifier whose text is passed, quoted, to both svcs and svcprop; when it is
        /// null, collection stops before any command runs.
        /// </summary>
        public EntityObjectStringType fmri { get; set; }

        /// <summary>
        /// Returns COMPLETE_FLAG after storing the item. Returns NOT_COLLECTED_FLAG, leaving
        /// dr.result untouched, when the fmri is missing, the target is not Solaris, a command
        /// exits non-zero, or svcs yields none of the three keys. Returns ERROR_FLAG with
        /// ERROR_RESULT when anything inside the try block throws.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag f = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            UnixTarget ut = (UnixTarget)t;
            // A non-empty CollectedItems is treated as an earlier completed run, so nothing is
            // re-collected and the result is reported as TRUE.
            if(CollectedItems.Count > 0)
            {   // previous run, just exit.
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                return OvalEnum.Flag.COMPLETE_FLAG;
            }
            if(this.fmri == null)
            {
                Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "smf_object({0}): null fmri not allowed.", ut.IP);
                return f;
            }

            try
            {
                if (ut.Flavor != UnixTarget.UnixFlavor.SOLARIS)
                {
                    Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "smf_object({0}): target is not solaris.", ut.IP);
                    return f;
                }
                //
                // Execute "svcs -l <service>".
                //     Output will be name, fmri, enabled, state, next_state, logfile, restarter,
                //     and possibly zero or more contract_id lines.
                // Execute "svcprop <service>".
                //     Output will be every config data in the service.
                //
                string command, output;
                uint retval;

                // The fmri text is wrapped in single quotes before it reaches the remote shell; an
                // empty fmri text yields an empty argument, leaving bare svcs -l.
                command = "svcs -l " + QuoteShellArgument(this.fmri.text);
                output = null;
                retval = ut.SSH_Session.DoCommand(command, ut.SSH_Session.CommandMode, out output);
                if (retval != 0)
                {
                    Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "smf_object({0}): Cannot execute '{1}', retval = {2}.", ut.IP, command, retval);
                    return f;
                }
                //
                // Construct the object using the output.
                //
                Dictionary<string, string> service_data = new Dictionary<string, string>();
                StringReader sr = new StringReader(output);
                string line;
                int id;
                smf_item item;

                // Each non-blank line is offered to AddServiceValue under the three wanted keys in
                // turn; lines such as enabled, next_state, restarter or contract_id match none and
                // are dropped.
                while ((line = sr.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0)
                    {
                        continue;
                    }
                    if (AddServiceValue(line, "fmri", service_data))
                    {
                        continue;
                    }
                    if (AddServiceValue(line, "name", service_data))
                    {
                        continue;
                    }
                    if (AddServiceValue(line, "state", service_data))
                    {
                        continue;
                    }
                }
                // The item is built if at least one of fmri, name or state was found; any key that
                // is missing simply stays unset on the item.
                if (service_data.Count == 0)
                {
                    Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "smf_object({0}): No useful response to: '{1}'.", ut.IP, command);
                    return f;
                }
                id = ut.GetNextItemId();
                item = new smf_item(id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);

                if (service_data.ContainsKey("fmri") == true)
                {
                    item.fmri = new global::Oval5.Items.EntityItemStringType(service_data["fmri"]);
                }
                if (service_data.ContainsKey("name") == true)
                {
                    item.service_name = new global::Oval5.Items.EntityItemStringType(service_data["name"]);
                }
                if (service_data.ContainsKey("state") == true)
                {
                    item.service_state = new global::Oval5.Items.EntityItemSmfServiceStateType(service_data["state"]);
                }
                //
                // Examine service properties for filterin purposes.
                //
                command = "svcprop " + QuoteShellArgument(this.fmri.text) + " | awk '$1 ~ /(proto$|start\\/(user|exec)$)/ { print $0 }'";
                output = null;
                retval = ut.SSH_Session.DoCommand(command, ut.SSH_Session.CommandMode, out output);
                if (retval != 0)
                {
                    Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "smf_object({0}): Cannot execute '{1}', retval = {2}.", ut.IP, command, retval);
                    return f;
                }
                //
                // Add value to service item.
                //
                sr = null;
                sr = new StringReader(output);
                char[] sa = new char[] { ' ' };
                while ((line = sr.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0)
                    {
                        continue;
                    }
                    // Example: 'start/exec astring /usr/sbin/foo\ -a -b' splits into five tokens;
                    // lines with fewer than three tokens carry no value and are skipped.
                    string[] tokens = line.Split(sa, StringSplitOptions.RemoveEmptyEntries);
                    if (tokens.Length < 3)
                    {
                        continue;       // not useful...
                    }
                    // Suffixes are tested in this order, and each field keeps the first value
                    // seen, so a later duplicate proto or start/user line falls through the whole
                    // chain unused.
                    if (item.protocol == null && tokens[0].EndsWith("proto", StringComparison.InvariantCultureIgnoreCase) == true)
                    {
                        item.protocol = new global::Oval5.Items.EntityItemSmfProtocolType(tokens[2]);
                    }
                    else if (item.exec_as_user == null && tokens[0].EndsWith("user", StringComparison.InvariantCultureIgnoreCase) == true)
                    {
                        item.exec_as_user = new global::Oval5.Items.EntityItemStringType(tokens[2]);
                    }
                    else if (tokens[0].EndsWith("exec", StringComparison.InvariantCultureIgnoreCase) == true)
                    {
                        if (item.server_executable == null)
                        {
                            // Trailing backslashes are stripped from the executable token, so
                            // /usr/sbin/foo\ in the example becomes /usr/sbin/foo.
                            string temp = tokens[2];
                            while (temp.EndsWith("\\") == true)
                            {
                                temp = temp.Substring(0, temp.Length - 1);    // remove trailing \
                            }
                            item.server_executable = new global::Oval5.Items.EntityItemStringType(temp);
                        }
                        // Arguments are the tokens from index 3 on, joined by single spaces,
                        // giving -a -b in the example. With exactly three tokens nothing is set,
                        // so a later exec line may still supply arguments.
                        if (item.server_arguments == null)
                        {
                            //
                            // We use a combination of the remaining tokens.
                            //
                            string ret;

                            if (tokens.Length > 3)
                            {
                                ret = tokens[3];
                                for (int k = 4; k < tokens.Length; k++)
                                {
                                    ret += " ";
                                    ret += tokens[k];
                                }
                                item.server_arguments = new global::Oval5.Items.EntityItemStringType(ret);
                            }
                        }
                    }
                }
                // Finally.
                CollectedItems.Add(id.ToString(), item);
                // And we're done.
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                f = OvalEnum.Flag.COMPLETE_FLAG;
            }
            catch (Exception e)
            {
                // An exception from a remote command or from parsing is logged with the target
                // address and reported as an error instead of being rethrown.
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                f = OvalEnum.Flag.ERROR_FLAG;
                Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "smf_object({0}): {1}", ut.IP, e.ToString());
            }
            return f;
        }

        /// <summary>
        /// Returns true and stores the value under the lowercased key when the line is the key,
        /// then a space, then non-blank text. Example: 'state online' stores state=online, while
        /// 'state_time ...' fails because the character after state is not a space. A later line
        /// with the same key overwrites the earlier value.
        /// </summary>
        private bool AddServiceValue(string line, string name, Dictionary<string, string> service_data)
        {
            //
            // Enforce the logic of designating '<name> information'.
            //
            if (line.StartsWith(name, StringComparison.InvariantCultureIgnoreCase) == false)
            {
                return false;
            }
            if (line.Length <= name.Length || line[name.Length] != ' ')
            {
                return false;
            }
            string value = line.Substring(name.Length).Trim();
            if (value == null || value.Length == 0)
            {
                return false;
            }
            service_data[name.ToLower()] = value;
            return true;
        }

        /// <summary>
        /// Wraps the value in single quotes and rewrites each embedded quote as '\'' (close,
        /// escaped quote, reopen), so a'b becomes 'a'\''b'; null or empty input returns an empty
        /// string with no quotes.
        /// </summary>
        private static string QuoteShellArgument(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value ?? string.Empty;
            }
            return "'" + value.Replace("'", "'\\''") + "'";
        }
    }

}
