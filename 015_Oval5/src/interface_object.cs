/*
 * Collects network interface items from a Unix target over its SSH session and keeps only
 * interfaces whose name passes the object's name entity. DoCollect picks a parser by target
 * flavor: DoLinuxCollect reads `/sbin/ip addr` and DoSolarisCollect reads `ifconfig -a`. Both
 * parsers fill one reused interface_data buffer line by line and pass it to Add each time a new
 * interface header starts, and once more at the end of the output. UpdateLinuxIPv4,
 * UpdateLinuxLink and GetStringNetmask turn raw address, link and mask text into dotted-decimal or
 * ARPHRD_ forms first. CollectedItems works as a cache, so once it holds an item later DoCollect
 * calls return at once.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.Diagnostics;
using System.IO;
using pelsaTro.Common;
using Oval5.Common;

using OvalEnum = Oval5.OvalEnum;
using Oval5.Items;
using global::Common.Target;

namespace Oval5
{
    /// <summary>
    /// OVAL interface object; all collected interface_item entries go into the inherited
    /// CollectedItems dictionary.
    /// </summary>
    public class interface_object : oval_objectType
    {
        /// <summary>
        /// Bound from the XML element "name". It is required: when it is null, DoCollect logs and
        /// returns NOT_COLLECTED without running any command.
        /// </summary>
        [XmlElement("name", typeof(EntityObjectStringType))]
        public EntityObjectStringType ifname { get; set; }

        /// <summary>
        /// Builds one EXISTS item from the buffer. Only non-null buffer fields become entities, so
        /// missing data leaves the matching item property null. Callers call it only while
        /// if_data.name is set.
        /// </summary>
        private void Add(UnixTarget ut, interface_data if_data)
        {
            int id = ut.GetNextItemId();

            interface_item item = new interface_item(
                id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
            item.name = new EntityItemStringType(if_data.name);
            if (if_data.type != null)
                item.type = new EntityItemInterfaceType(if_data.type);
            if (if_data.hardware_addr != null)
                item.hardware_addr = new EntityItemStringType(if_data.hardware_addr);
            // Both address families share the one inet_addr entity and IPv4 takes priority, so
            // inet6_addr is used only when no IPv4 address was seen. A netmask is recorded only
            // alongside an IPv4 address.
            if (if_data.inet_addr != null)
            {
                item.inet_addr = new EntityItemIPAddressStringType(if_data.inet_addr);
                if (if_data.netmask != null)
                    item.netmask = new EntityItemIPAddressStringType(if_data.netmask);
            }
            else if (if_data.inet6_addr != null)
                item.inet_addr = new EntityItemIPAddressStringType(if_data.inet6_addr);
            if (if_data.broadcast_addr != null)
                item.broadcast_addr = new EntityItemIPAddressStringType(if_data.broadcast_addr);
            if (if_data.flag != null)
                item.flag = new EntityItemStringType(if_data.flag);
            // Keyed by the decimal string of the id just drawn from the target.
            CollectedItems.Add(id.ToString(), item);
            // The same if_data instance serves every interface in the output, so it is Reset once
            // its contents are stored.
            if_data.Reset();
        }

        /// <summary>
        /// Returns COMPLETE with a TRUE dr.result on success, NOT_COLLECTED when nothing could be
        /// run, and ERROR when parsing throws.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag f = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            UnixTarget ut = (UnixTarget)t;
            // Items already collected on an earlier call are reused as they are, and the command
            // is not run again.
            if (CollectedItems.Count > 0)
            {
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                return OvalEnum.Flag.COMPLETE_FLAG;
            }

            // Without a name entity there is nothing to filter on, so collection stops here and
            // dr.result is left unchanged.
            if (ifname == null)
            {
                Log.Logger.TraceEvent(
                    TraceEventType.Error,
                    0,
                    "interface_object({0}): name is null.",
                    ut.IP);
                return f;
            }

            try
            {
                // Any flavor other than LINUX or SOLARIS leaves f as NOT_COLLECTED, and that value
                // is returned by the next check.
                if (ut.Flavor == UnixTarget.UnixFlavor.LINUX)
                    f = DoLinuxCollect(ut);
                else if (ut.Flavor == UnixTarget.UnixFlavor.SOLARIS)
                    f = DoSolarisCollect(ut);

                // A failed command is passed up as is, and dr.result is not set.
                if (f != OvalEnum.Flag.COMPLETE_FLAG)
                    return f;

                // When no interface matched, a single DOES_NOT_EXIST item is stored so the result
                // records the absence.
                if (CollectedItems.Count == 0)
                {
                    int id = ut.GetNextItemId();
                    interface_item item = new interface_item(
                        id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
                    CollectedItems.Add(id.ToString(), item);
                }
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
            }
            catch (Exception eExec)
            {
                // Any exception raised while parsing, including one from a bad regex, marks both
                // the result and the flag as errors.
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT; f = OvalEnum.Flag.ERROR_FLAG;
                Log.Logger.TraceEvent(
                    TraceEventType.Error,
                    0,
                    "interface_object({0}): {1}",
                    ut.IP,
                    eExec.ToString());
            }

            return f;
        }

        private OvalEnum.Flag DoLinuxCollect(UnixTarget ut)
        {
            string cmdLine = "/sbin/ip addr";
            string output = null;
            uint ret = ut.SSH_Session.DoCommand(cmdLine, ut.SSH_Session.CommandMode, out output);
            // A non-zero exit status ends collection with no items and no exception.
            if (ret != 0)
            {
                Log.Logger.TraceEvent(
                    TraceEventType.Error,
                    0,
                    "dnscache_object({0}): Cannot execute '/sbin/ip addr'.",
                    ut.IP);
                return OvalEnum.Flag.NOT_COLLECTED_FLAG;
            }
            char[] splitArray = { ' ' };

            interface_data if_data = new interface_data();
            StringReader sr = new StringReader(output);
            string line;
            while ((line = sr.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                    continue;

                // Splits on spaces and drops empty entries. A line with fewer than two tokens
                // cannot hold a key and value pair.
                String[] tokens = line.Split(splitArray, StringSplitOptions.RemoveEmptyEntries);
                if (tokens.Length < 2)
                    continue;
                // Only headers have both the index ("2:") and the name ("eth0:") ending in a
                // colon.
                if (tokens[0].EndsWith(":") && tokens[1].EndsWith(":"))
                {
                    // new interface
                    OvalEnum.ResultEnumeration r = OvalEnum.ResultEnumeration.FALSE_RESULT;
                    // Stores the interface that came before, if it matched, before the new header
                    // takes over the buffer.
                    if (if_data.name != null)
                        Add(ut, if_data);
                    if_data.Reset();

                    // Drops the trailing colon, so "eth0:" becomes "eth0".
                    string if_name = tokens[1].Substring(0, tokens[1].Length - 1);
                    // Pattern matching uses .NET Regex on the text after TransformPosixRegex.
                    // Every other operation goes through StringValueCompare.
                    if (ifname._operation == OvalEnum.Operation.PATTERN_MATCH_OPERATION)
                    {
                        if (false == Regex.IsMatch(
                            if_name, Oval5.Common.Common.TransformPosixRegex(ifname.text)))
                            continue;
                        r = OvalEnum.ResultEnumeration.TRUE_RESULT;
                    }
                    else
                        r = oval_testType.StringValueCompare(if_name, ifname.text, ifname._operation);

                    if (r == OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        if_data.name = if_name;
                        // The flag list is the third token only when it is wrapped in angle
                        // brackets. "<UP,LOWER_UP>" is stored as "UP,LOWER_UP".
                        if (tokens.Length > 2)
                        {
                            if (tokens[2].StartsWith("<"))
                            {
                                if (tokens[2].EndsWith(">"))
                                    if_data.flag = tokens[2].Substring(1, tokens[2].Length-2);
                            }
                        }
                    }
                    // Header lines never carry address data, so they are not passed to the pair
                    // loop below.
                    continue;
                }
                // Lines after a non-matching header are skipped, because if_data.name is set only
                // for a header that passed the name check.
                if (if_data.name == null)
                    continue;

                for (int ti = 0; ti+1 < tokens.Length; ti += 2)
                {
                    switch (tokens[ti])
                    {
                        case "brd":
                            // brd is used only on an inet line, so the link-layer broadcast on a
                            // "link/ether ... brd ff:ff:..." line is ignored.
                            if (tokens[0] == "inet")
                                if_data.broadcast_addr = tokens[ti + 1];
                            // In C#, continue inside this switch moves on to the next pair of the
                            // for loop, so the link/ check below is skipped.
                            continue;
                        case "inet6":
                            // Stored as printed, prefix included, for example "fe80::1/64". A
                            // later inet6 line replaces an earlier one.
                            if_data.inet6_addr = tokens[ti + 1];
                            continue;
                        case "inet":
                            UpdateLinuxIPv4(if_data, tokens[ti + 1]);
                            continue;
                    }
                    // Keys such as "link/ether" and "link/loopback" set the ARPHRD type and the
                    // hardware address.
                    if (tokens[ti].StartsWith("link/"))
                        UpdateLinuxLink(if_data, tokens[ti], tokens[ti + 1]);
                }
            }
            // The last interface in the output has no following header, so it is flushed here.
            if (if_data.name != null)
                Add(ut, if_data);

            return OvalEnum.Flag.COMPLETE_FLAG;
        }

        /// <summary>
        /// Parses `ifconfig -a` output, where a header looks like "e1000g0:
        /// flags=1000843&lt;UP,BROADCAST,RUNNING&gt; mtu 1500 index 2" and the following lines
        /// carry inet, netmask, broadcast and ether pairs.
        /// </summary>
        private OvalEnum.Flag DoSolarisCollect(UnixTarget ut)
        {
            string cmdLine = "ifconfig -a";
            string output = null;
            uint ret = ut.SSH_Session.DoCommand(cmdLine, ut.SSH_Session.CommandMode, out output);
            if (ret != 0)
            {
                Log.Logger.TraceEvent(
                    TraceEventType.Error,
                    0,
                    "dnscache_object({0}): Cannot execute 'ifconfig -a'.",
                    ut.IP);
                return OvalEnum.Flag.NOT_COLLECTED_FLAG;
            }
            char[] splitArray = { ' ' };

            interface_data if_data = new interface_data();
            StringReader sr = new StringReader(output);
            string line;
            while ((line = sr.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                    continue;

                String[] tokens = line.Split(splitArray, StringSplitOptions.RemoveEmptyEntries);
                if (tokens.Length < 2)
                    continue;
                // Only a header's first token ends in a colon. Continuation lines start with keys
                // such as inet or ether.
                if (tokens[0].EndsWith(":"))
                {
                    // new interface
                    if (if_data.name != null)
                        Add(ut, if_data);
                    if_data.Reset();
                    string if_name = tokens[0].Substring(0, tokens[0].Length - 1);
                    // A name that fails the check leaves if_data.name unset, so the lines that
                    // follow are skipped.
                    if (ifname._operation == OvalEnum.Operation.PATTERN_MATCH_OPERATION)
                    {
                        if (false == Regex.IsMatch(
                            if_name, Oval5.Common.Common.TransformPosixRegex(ifname.text)))
                            continue;
                    }
                    else
                        if (OvalEnum.ResultEnumeration.TRUE_RESULT != oval_testType.StringValueCompare(if_name, ifname.text, ifname._operation))
                            continue;

                    if_data.name = if_name;
                    // The flags are the text between the first '<' and the first '>'.
                    // "<UP,BROADCAST>" gives "UP,BROADCAST", while "<>" or a missing bracket
                    // leaves flag unset.
                    int a = line.IndexOf('<');
                    int b = line.IndexOf('>');
                    if (a >= 0)
                        if (b > a + 1)
                            if_data.flag = line.Substring(a + 1, b - a - 1);
                    continue;
                }
                if (if_data.name == null)
                    continue;

                for (int ti = 0; ti+1 < tokens.Length; ti += 2)
                {
                    switch (tokens[ti])
                    {
                        case "inet":
                            if_data.inet_addr = tokens[ti + 1];
                            continue;
                        case "netmask":
                            // The netmask is printed in hex here and converted to dotted form.
                            // Text that is not valid hex of length 8 gives null, so no netmask
                            // entity is added.
                            if_data.netmask = GetStringNetmask(tokens[ti + 1]);
                            continue;
                        case "broadcast":
                            if_data.broadcast_addr = tokens[ti + 1];
                            continue;
                        // Only an ether line sets a type. Interfaces without one, such as
                        // loopback, keep a null type.
                        case "ether":
                            if_data.hardware_addr = tokens[ti + 1];
                            if_data.type = "ARPHRD_ETHER";
                            continue;
                    }
                }
            }
            if (if_data.name != null)
                Add(ut, if_data);

            return OvalEnum.Flag.COMPLETE_FLAG;
        }

        private String GetStringNetmask(String hexmask)
        {
            String res = "";
            if (hexmask.Length != 8)
                return null;
            for (int i = 0; i < 8; i += 2)
            {
                int octetmask = 0;
                string hexcur = hexmask.Substring(i, 2);
                try
                {
                    octetmask = System.Convert.ToInt32(hexcur, 16);
                }
                catch (Exception)
                {
                    return null;
                }
                if (res.Length > 0)
                    res += ".";
                res += octetmask.ToString();
            }
            return res;
        }

        // x.x.x.x
        // x.x.x.x/0..32
        private void UpdateLinuxIPv4(interface_data if_data, String address)
        {
            // Splits "addr/prefix" on the slash. Text with more than one slash changes nothing.
            char[] splitArray = { '/' };
            String[] addrArray = address.Split(splitArray);
            // A bare address sets inet_addr only and leaves any earlier netmask as it was.
            if (addrArray.Length == 1)
            {
                if_data.inet_addr = addrArray[0];
                return;
            }
            if (addrArray.Length == 2)
            {
                if_data.inet_addr = addrArray[0];
                int maskSize = 0;
                int index = 0;
                // A prefix that does not parse as a number still records the address but leaves
                // the netmask untouched.
                try
                {
                    maskSize = System.Convert.ToInt32(addrArray[1]);
                }
                catch (Exception)
                {
                    return;
                }
                if_data.netmask = "";
                // Emits a 255 for each full 8 bits, then one partial octet of 256 - 2^(8 - rest).
                // For /20 that is 255, 255, then 256 - 16 = 240.
                while (maskSize > 0)
                {
                    if (index > 0)
                        if_data.netmask += ".";
                    if (maskSize >= 8)
                    {
                        if_data.netmask += "255";
                        maskSize -= 8;
                        index++;
                    }
                    else
                    {
                        if_data.netmask += (256 - (1 << (8 - maskSize))).ToString();
                        maskSize = 0;
                        index++;
                    }
                }
                while (index < 4)
                {
                    if (index > 0)
                        if_data.netmask += ".";
                    if_data.netmask += "0";
                    index++;
                }
            }
        }

        // link/loopback 00:00:00:00:00:00
        private void UpdateLinuxLink(interface_data if_data, String description, String hardware_addr)
        {
            // The part after "link/" picks the ARPHRD name, ignoring case. Unknown kinds, and text
            // without a slash, map to ARPHRD_VOID.
            char[] splitArray = { '/' };
            String[] descArray = description.Split(splitArray);
            if (descArray.Length > 1)
            {
                if (descArray[1].Equals("ether", StringComparison.InvariantCultureIgnoreCase))
                    if_data.type = "ARPHRD_ETHER";
                else if (descArray[1].Equals("loopback", StringComparison.InvariantCultureIgnoreCase))
                    if_data.type = "ARPHRD_LOOPBACK";
                else if (descArray[1].Equals("fddi", StringComparison.InvariantCultureIgnoreCase))
                    if_data.type = "ARPHRD_FDDI";
                else if (descArray[1].Equals("ppp", StringComparison.InvariantCultureIgnoreCase))
                    if_data.type = "ARPHRD_PPP";
                else if (descArray[1].Equals("pronet", StringComparison.InvariantCultureIgnoreCase))
                    if_data.type = "ARPHRD_PRONET";
                else if (descArray[1].Equals("slip", StringComparison.InvariantCultureIgnoreCase))
                    if_data.type = "ARPHRD_SLIP";
                else
                    if_data.type = "ARPHRD_VOID";
            }
            else
                if_data.type = "ARPHRD_VOID";

            // Reuses the one-element separator array to split the address on colons.
            splitArray[0] = ':';
            descArray = hardware_addr.Split(splitArray, StringSplitOptions.RemoveEmptyEntries);
            // The hardware address is kept only when it has exactly six non-empty colon groups.
            // Loopback's "00:00:00:00:00:00" qualifies, while other forms leave hardware_addr
            // unchanged.
            if (descArray.Length == 6)
                if_data.hardware_addr = hardware_addr;
        }
    }
}
