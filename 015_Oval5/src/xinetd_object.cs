/*
 * Collects xinetd service entries from a Unix target over SSH and turns each matching service
 * block into an xinetd_item. DoCollect checks that protocol and service_name are set;
 * DoCollectCommand then reads /etc/xinetd.conf and parses it line by line with a small state
 * machine. For includedir directives it recurses with the same defaults dictionary, so defaults
 * read earlier stay in force for later blocks. When a matched service block closes, AddServiceItem
 * resolves its attributes, with service values winning over defaults through FindAttributeValues.
 * If the protocol is absent, it derives one from socket_type or /etc/services, and it adds an item
 * only when a protocol matches the object's protocol entity.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Xml.Serialization;

using System.IO;

using global::Common;
using global::Common.Target;


using Oval5.Items;

using pelsaTro.Common;

using System.Management;
using System.Net.Sockets;

namespace Oval5
{
	/// <summary>
	/// Both object entities are required: service_name chooses which service blocks are read, and
	/// protocol filters which protocol of a chosen service is reported.
	/// </summary>
	public  class xinetd_object
		:oval_objectType
	{
	
		[System.Xml.Serialization.XmlElement("protocol", typeof(EntityObjectStringType))]
		public EntityObjectStringType protocol{ get; set; }
	
		[System.Xml.Serialization.XmlElement("service_name", typeof(EntityObjectStringType))]
		public EntityObjectStringType service_name{ get; set; }
	
        /// <summary>
        /// Runs at most one real collection per object. Later calls see the filled CollectedItems
        /// and report success without sending commands again. The flag returned says whether
        /// collection finished; dr.result is set to TRUE_RESULT on completion and to ERROR_RESULT
        /// on an exception.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            // Returned unchanged when either required entity is missing, so a malformed object
            // reads as not collected rather than as an error.
            OvalEnum.Flag flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            UnixTarget ut = (UnixTarget)t;
            // Items from an earlier call are reused; this also covers the single DOES_NOT_EXIST
            // placeholder added when nothing matched.
            if (this.CollectedItems.Count > 0)
            {
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                return OvalEnum.Flag.COMPLETE_FLAG;
            }

            // protocol is read without a null check inside AddServiceItem, so it must be present
            // before parsing starts.
            if (this.protocol == null)
            {
                Log.Logger.TraceEvent(TraceEventType.Error, 0, String.Format("inetd_object({0}): protocol is null.", ut.IP));            
                return flag;
            }
            // service_name is read without a null check for every service header in
            // DoCollectCommand.
            if (this.service_name == null)
            {
                Log.Logger.TraceEvent(TraceEventType.Error, 0, String.Format("inetd_object({0}): service_name is null.", ut.IP));            
                return flag;
            }
            try
            {
                // Shared by the top-level file and every included directory, so a defaults block
                // in any of them feeds the lookups for services parsed after it.
                Dictionary<string, List<string>> defaultAttributes = new Dictionary<string, List<string>>();
                flag = DoCollectCommand(ut, "cat /etc/xinetd.conf", defaultAttributes);
                if (flag == OvalEnum.Flag.COMPLETE_FLAG)
                {
                    dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                }
            }
            catch (Exception ex)
            {
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                flag = OvalEnum.Flag.ERROR_FLAG;
                Log.Logger.TraceEvent(TraceEventType.Error, 0,
                    String.Format("inetd_object({0}): {1}", ut.IP, ex.ToString()));
            }
            return flag;
        }

        /// <summary>
        /// Runs one shell command and parses its output as xinetd configuration, recursing for
        /// includedir directives. It returns NOT_COLLECTED_FLAG only when the command exits with a
        /// nonzero status. Otherwise it returns COMPLETE_FLAG, or the flag of a nested call that
        /// failed in another way. Items are added to CollectedItems as a side effect.
        /// </summary>
        private OvalEnum.Flag DoCollectCommand(UnixTarget ut, string command, Dictionary<string, List<string>> defaultAttributes)
        {
            // service and serviceAttributes hold values only between a matched service header and
            // its closing brace; elsewhere they are null.
            string service = null;

            Dictionary<string, List<string>> serviceAttributes = null;

            uint retval = 0;
            string sout = null;
            xinetd_parser_state state = xinetd_parser_state.NONE;

            // get xinetd configuration file content
            retval = ut.SSH_Session.DoCommand(command, ut.SSH_Session.CommandMode, out sout);		
            // A nonzero exit status stops this command without an item. For a nested includedir
            // call, the caller treats this as harmless and keeps parsing.
            if (retval != 0)
            {
                Log.Logger.TraceEvent(TraceEventType.Error, 0,
                    String.Format("inetd_object({0}): Cannot execute: '{1}', retval = {2}", ut.IP, command, retval));
                return OvalEnum.Flag.NOT_COLLECTED_FLAG;
            }

            StringReader sr = new StringReader(sout);


            string line = null;
            // Words are split on the space character only, so a tab between words keeps them
            // together as one word.
            char[] whitespace = { ' ' };

        	// parse
        	while( (line = sr.ReadLine()) != null )
        	{
                // trim whitespace
                line = line.Trim();

                // do no processing if line is empty
                if (line.Length == 0)
                {
                    // Lines are trimmed before this test, so lines holding only whitespace are
                    // skipped too.
                    continue;
                }

                // do no processing if line is commented
                if (line.StartsWith("#"))
                {
                    // Because of the trim, indented comment lines are also skipped.
                    continue;
                }

                // parse state
                if (state == xinetd_parser_state.NONE)
                {

                    // Outside any block, a line such as "service telnet" splits into ["service",
                    // "telnet"]. Headers are recognised only when the opening brace stands on a
                    // later line of its own, because a line such as "service telnet {" has three
                    // words.
                    string[] words = line.Split(whitespace, StringSplitOptions.RemoveEmptyEntries);

                    // if it is "default" section
                    if ((words.Length == 1) && (words[0] == "defaults"))
                    {
                        state = xinetd_parser_state.DEFAULTS;
                        continue;
                    }

                    // need exactly two words
                    if (words.Length != 2)
                    {
                        // Any other line outside a block that is not a two-word header or
                        // directive is ignored.
                        continue;
                    }

                    // if it is "service" section
                    if (words[0] == "service")
                    {
                        // determine whether we have match
                        OvalEnum.ResultEnumeration service_match = OvalEnum.ResultEnumeration.FALSE_RESULT;
                        // Pattern matching goes through Regex after the POSIX pattern is
                        // translated; every other operation is delegated to StringValueCompare.
                        if (this.service_name._operation == OvalEnum.Operation.PATTERN_MATCH_OPERATION)
                        {
                            if (Regex.IsMatch(words[1], Common.Common.TransformPosixRegex(this.service_name.text)))
                            {
                                service_match = OvalEnum.ResultEnumeration.TRUE_RESULT;
                            }
                        }
                        else
                        {
                            service_match = oval_testType.StringValueCompare(words[1], this.service_name.text, this.service_name._operation);
                        }

                        // we have a match
                        if (service_match == OvalEnum.ResultEnumeration.TRUE_RESULT)
                        {
                            // The matched name is kept for the item, and a fresh dictionary
                            // gathers this block's attributes until the closing brace.
                            state = xinetd_parser_state.MATCHED_SERVICE;
                            service = words[1];
                            serviceAttributes = new Dictionary<string, List<string>>();
                            continue;
                        }

                        // service doesn't match
                        state = xinetd_parser_state.UNMATCHED_SERVICE;
                        service = null;
                        serviceAttributes = null;
                        continue;
                    }

                    // if it is "includedir" directive
                    if (words[0] == "includedir")
                    {
                        // With "includedir /etc/xinetd.d" and separator "/", the command becomes
                        // cat '/etc/xinetd.d/'*. All files in the directory are concatenated and
                        // parsed as one stream. Any single quote in the path becomes '\'' so the
                        // path stays one shell word, and the glob sits outside the quotes so the
                        // shell expands it.
                        string includeDir = words[1];
                        if (!includeDir.EndsWith(ut.PathSeparator))
                        {
                            includeDir += ut.PathSeparator;
                        }
                        string includeDirCommand = "cat '" + includeDir.Replace("'", "'\\''") + "'*";
                        OvalEnum.Flag result = DoCollectCommand(ut, includeDirCommand, defaultAttributes);
                        // A nested command that could not run, for example on an empty or missing
                        // directory, does not stop parsing of the current file. Any other
                        // non-complete flag is passed straight up.
                        if (result == OvalEnum.Flag.COMPLETE_FLAG || result == OvalEnum.Flag.NOT_COLLECTED_FLAG)
                        {
                            continue;
                        }
                        return result;
                    }
                }
                else if (state == xinetd_parser_state.DEFAULTS)
                {
                    // Lines between a block header and its "{" are ignored.
                    if (line == "{")
                    {
                        state = xinetd_parser_state.DEFAULTS_ITEMS;
                    }
                }
                else if (state == xinetd_parser_state.DEFAULTS_ITEMS)
                {
                    if (line == "}")
                    {
                        state = xinetd_parser_state.NONE;
                    }
                    else
                    {
                        // Inside the defaults block, each line updates the shared defaults
                        // dictionary.
                        UpdateAttributesDictionary(line, defaultAttributes);
                    }
                }
                else if (state == xinetd_parser_state.MATCHED_SERVICE)
                {
                    if (line == "{")
                    {
                        state = xinetd_parser_state.MATCHED_SERVICE_ITEMS;
                    }
                }
                else if (state == xinetd_parser_state.MATCHED_SERVICE_ITEMS)
                {
                    // The item is built only on the closing brace, so a matched block that is
                    // still open when the output ends produces no item.
                    if (line == "}")
                    {
                        AddServiceItem(service, serviceAttributes, defaultAttributes, ut);
                        service = null;
                        serviceAttributes = null;
                        state = xinetd_parser_state.NONE;
                    }
                    else
                    {
                        // Service lines go into the block's own dictionary, leaving the defaults
                        // untouched.
                        UpdateAttributesDictionary(line, serviceAttributes);
                    }
                }
                else if (state == xinetd_parser_state.UNMATCHED_SERVICE)
                {
                    if (line == "{")
                    {
                        state = xinetd_parser_state.UNMATCHED_SERVICE_ITEMS;
                    }
                }
                else if (state == xinetd_parser_state.UNMATCHED_SERVICE_ITEMS)
                {
                    // Body lines of an unmatched block are discarded until its closing brace.
                    if (line == "}")
                    {
                        state = xinetd_parser_state.NONE;
                    }
                }
            }

            // When no service produced an item, one placeholder item with DOES_NOT_EXIST_STATUS is
            // stored under its id, so later calls to DoCollect find CollectedItems non-empty.
            if (this.CollectedItems.Count == 0)
            {
                int item_id = ut.GetNextItemId();
                xinetd_item item = new xinetd_item(item_id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
                this.CollectedItems.Add(item_id.ToString(), item);
                Log.Logger.TraceEvent(TraceEventType.Warning, 0,
                    String.Format("xinetd_object({0}): xinetd.conf may not exist. Response was: '{1}'", ut.IP, sout.Trim()));
            }

            // Complete even when nothing matched; the placeholder item carries the "does not
            // exist" result.
            return OvalEnum.Flag.COMPLETE_FLAG;        
        }

        /// <summary>
        /// Applies one attribute line to a dictionary of value lists. "key = value" replaces the
        /// list, "key += value" appends to it, and "key -= value" removes one equal entry. For
        /// example, "flags = REUSE" followed by "flags += IPv4" gives ["REUSE", "IPv4"]. A line
        /// that fits none of the three forms is ignored.
        /// </summary>
        private void UpdateAttributesDictionary(string line, Dictionary<string, List<string>> attributes)
        {
            // Splitting "flags += IPv4" on "=" gives ["flags +", " IPv4"]. The first part ends
            // with "+", so plain assignment is skipped and the "+=" branch handles it. A line with
            // more than one "=" yields extra parts in every split and is ignored.
            string[] pair = line.Split(new string[] { "=" }, StringSplitOptions.None);
            if (pair.Length == 2 && !pair[0].EndsWith("+") && !pair[0].EndsWith("-"))
            {
                string key = pair[0].Trim();
                string value = pair[1].Trim();

                List<string> list = new List<string>();
                list.Add(value);
                attributes[key] = list;

                return;
            }

            pair = line.Split(new string[] { "+=" }, StringSplitOptions.None);
            if (pair.Length == 2)
            {
                string key = pair[0].Trim();
                string value = pair[1].Trim();

                // When the key is missing, "+=" starts a new list. In a service block this list
                // then hides any default for the same key, because FindAttributeValues checks the
                // service dictionary first.
                if (attributes.ContainsKey(key))
                {
                    attributes[key].Add(value);
                    return;
                }

                List<string> list = new List<string>();
                list.Add(value);
                attributes[key] = list;

                return;
            }

            pair = line.Split(new string[] { "-=" }, StringSplitOptions.None);
            if (pair.Length == 2)
            {
                string key = pair[0].Trim();
                string value = pair[1].Trim();

                // "-=" on an unknown key does nothing, and List.Remove drops only the first equal
                // value. A list emptied this way stays in the dictionary.
                if (attributes.ContainsKey(key))
                {
                    List<string> list = attributes[key];
                    list.Remove(value);
                }

                return;
            }
        }

        /// <summary>
        /// Builds an xinetd_item for one closed, matched service block, or adds nothing when no
        /// protocol can be found or none matches the object's protocol entity. Apart from service
        /// name and protocol, every attribute is optional and copied only when FindAttributeValues
        /// returns a value.
        /// </summary>
        private void AddServiceItem(string service,
                                    Dictionary<string, List<string>> serviceAttributes,
                                    Dictionary<string, List<string>> defaultAttributes,
                                    UnixTarget ut)
        {
            string socket_type = FindAttributeValues("socket_type", serviceAttributes, defaultAttributes);
            string protocol = FindAttributeValues("protocol", serviceAttributes, defaultAttributes);

            List<string> protocols = null;
            string matchedProtocol = null;

            // find protocol if it is not defined in configuration
            if (protocol == null)
            {
                if (socket_type != null && socket_type.Equals("stream",StringComparison.InvariantCultureIgnoreCase))
                {
                    protocol = "tcp";
                }
                else if (socket_type != null && socket_type.Equals("dgram",StringComparison.InvariantCultureIgnoreCase))
                {
                    protocol = "udp";
                }
                // protocol is undefined
                else
                {
                    // find service protocols in /etc/services
                    protocols = GetServiceProtocols(ut, service);
                    // A failed lookup, or one with no usable lines, yields null, and the service
                    // produces no item.
                    if (protocols == null)
                    {
                        return;
                    }
                }
            }

            if ((protocol == null) && (protocols == null))
            {
                return;
            }

            // construct one protocol list
            if (protocols == null)
            {
                protocols = new List<string>();
                protocols.Add(protocol);
            }

            // test if objects protocol matches any of available protocols
            foreach (string protocolName in protocols)
            {
                // is objects protocol a regex?
                if (this.protocol._operation == OvalEnum.Operation.PATTERN_MATCH_OPERATION)
                {
                    if (!Regex.IsMatch(protocolName, Common.Common.TransformPosixRegex(this.protocol.text)))
                    {
                        continue;
                    }
                    matchedProtocol = protocolName;
                    break;
                }
                else
                {
                    if (oval_testType.StringValueCompare(protocolName,this.protocol.text,this.protocol._operation) == OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        matchedProtocol = protocolName;
                        break;
                    }
                }
            }

            // no matched protocol was found, return
            if (matchedProtocol == null)
            {
                return;
            }

            // The id is taken only after a match, so services that are skipped use no item ids.
            int id = ut.GetNextItemId();
            xinetd_item item = new xinetd_item(id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);

            // service name and protocol MUST be defined, everything else will be added if available
            item.service_name = new EntityItemStringType(service);
            item.protocol = new EntityItemStringType(matchedProtocol);

            if (socket_type != null)
            {
                item.socket_type = new EntityItemStringType(socket_type);
            }

            // The protocol variable is reused from here on to hold each attribute's joined value
            // in turn.
            protocol = FindAttributeValues("flags", serviceAttributes, defaultAttributes);
            if (protocol != null)
            {
                item.flags = new EntityItemStringType(protocol);
            }

            protocol = FindAttributeValues("no_access", serviceAttributes, defaultAttributes);
            if (protocol != null)
            {
                item.no_access = new EntityItemStringType(protocol);
            }

            protocol = FindAttributeValues("only_from", serviceAttributes, defaultAttributes);
            if (protocol != null)
            {
                item.only_from = new EntityItemIPAddressStringType(protocol);
            }

            // A value that Convert.ToInt32 rejects, such as "23 24" joined from two entries, is
            // logged as a warning and leaves port unset; the item is still added.
            protocol = FindAttributeValues("port", serviceAttributes, defaultAttributes);
            if (protocol != null)
            {
                try
                {
                    int port = Convert.ToInt32(protocol);
                    item.port = new EntityItemIntType(port);
                }
                catch (Exception ex)
                {
                    Log.Logger.TraceEvent(TraceEventType.Warning, 0,
                        String.Format("inetd_object({0}): {1}", ut.IP, ex.ToString()));
                }
            }

            protocol = FindAttributeValues("server", serviceAttributes, defaultAttributes);
            if (protocol != null)
            {
                item.server = new EntityItemStringType(protocol);
            }

            protocol = FindAttributeValues("server_arguments", serviceAttributes, defaultAttributes);
            if (protocol != null)
            {
                item.server_arguments = new EntityItemStringType(protocol);
            }

            protocol = FindAttributeValues("type", serviceAttributes, defaultAttributes);
            if (protocol != null)
            {
                item.type = new EntityItemXinetdTypeStatusType(protocol);
            }

            protocol = FindAttributeValues("user", serviceAttributes, defaultAttributes);
            if (protocol != null)
            {
                item.user = new EntityItemStringType(protocol);
            }

            // Only yes and no, in any case, are mapped to a boolean; any other text leaves wait
            // unset.
            protocol = FindAttributeValues("wait", serviceAttributes, defaultAttributes);
            if (protocol != null)
            {
                if (protocol.Equals("no",StringComparison.InvariantCultureIgnoreCase))
                {
                    item.wait = new EntityItemBoolType(false);
                }
                else if (protocol.Equals("yes",StringComparison.InvariantCultureIgnoreCase))
                {
                    item.wait = new EntityItemBoolType(true);
                }
            }

            // The configuration key is "disable", and it is stored in the item's disabled entity.
            protocol = FindAttributeValues("disable", serviceAttributes, defaultAttributes);
            if (protocol != null)
            {
                if (protocol.Equals("no",StringComparison.InvariantCultureIgnoreCase))
                {
                    item.disabled = new EntityItemBoolType(false);
                }
                else if (protocol.Equals("yes",StringComparison.InvariantCultureIgnoreCase))
                {
                    item.disabled = new EntityItemBoolType(true);
                }
            }

            // Items are keyed by their id as a string.
            CollectedItems.Add(id.ToString(), item);
        }

        /// <summary>
        /// Looks an attribute up in the service's own dictionary first and in the defaults only
        /// when the service lacks the key. The values are joined with single spaces, so ["REUSE",
        /// "IPv4"] gives "REUSE IPv4". It returns null when neither dictionary has the key, and
        /// also when the service's list exists but is empty; in that case the defaults are not
        /// consulted.
        /// </summary>
        private string FindAttributeValues(string attributeName,
                                           Dictionary<string, List<string>> serviceAttributes,
                                           Dictionary<string, List<string>> defaultAttributes)
        {
            string result = null;

            if (serviceAttributes.ContainsKey(attributeName))
            {
                List<string> attributes = serviceAttributes[attributeName];
                
                int index = 0;
                foreach (string item in attributes)
                {
                    if (index > 0)
                    {
                        result += " ";
                    }
                    result += item;
                    index++;
                }
                return result;
            }

            if (defaultAttributes.ContainsKey(attributeName))
            {
                List<string> attributes = defaultAttributes[attributeName];

                int index = 0;
                foreach (string item in attributes)
                {
                    if (index > 0)
                    {
                        result += " ";
                    }
                    result += item;
                    index++;
                }
            }

            return result;
        }

        /// <summary>
        /// Lists the protocols that /etc/services gives for a service, or null when the command
        /// fails or no line fits. awk matches only the first field exactly, so aliases in later
        /// columns are not found. Any single quote in the service name becomes '\'' before it is
        /// placed inside the quoted awk variable.
        /// </summary>
        private List<string> GetServiceProtocols(UnixTarget ut, string service)
        {
            string cmd = "cat /etc/services | awk -v svc='" + service.Replace("'", "'\\''") + "' '$1 == svc { print $1 \" \" $2 }'";
            List<string> protocols = null;
            string sout = null;
            uint retval = 0;

            retval = ut.SSH_Session.DoCommand(cmd, ut.SSH_Session.CommandMode, out sout);
            if (retval != 0)
            {
                Log.Logger.TraceEvent(TraceEventType.Error, 0,
                    String.Format("inetd_object({0}): Cannot execute: '{1}', retval = {2}", ut.IP, cmd, retval));
                return null;
            }

            StringReader sr = new StringReader(sout);
            char[] whitespace = { ' ' };

            string line;
            while ((line = sr.ReadLine()) != null)
            {
                line = line.Trim();

                if (line.Length == 0)
                {
                    continue;
                }

                // The separator array is reset on each pass, because it is switched to '/' further
                // down for the port/protocol split.
                whitespace[0] = ' ';
                string[] words = line.Split(whitespace, StringSplitOptions.RemoveEmptyEntries);
                // awk prints "name port/protocol", so a usable line has exactly two words, such as
                // "telnet 23/tcp".
                if (words.Length != 2)
                {
                    continue;
                }

                // first word is service name
                string port_and_protocol = words[1];

                // second word is port/protocol
                whitespace[0] = '/';
                words = port_and_protocol.Split(whitespace, StringSplitOptions.RemoveEmptyEntries);
                // "23/tcp" splits into ["23", "tcp"], and only the protocol part is kept.
                if (words.Length != 2)
                {
                    continue;
                }
                
                if (protocols == null)
                {
                    protocols = new List<string>();
                }
                protocols.Add(words[1]);
            }

            // null rather than an empty list when nothing was added, which AddServiceItem treats
            // as no item.
            return protocols;
        }
	}
}
