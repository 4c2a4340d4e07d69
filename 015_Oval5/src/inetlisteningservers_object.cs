/*
 * Finds one listening TCP or UDP socket on a Unix target over SSH and records it as a single
 * collected item. DoCollect requires sudo and runs netstat. It then scans each tcp/udp line, using
 * the two private helpers to split the address:port column and the PID/program column. The first
 * line whose protocol, port and, when set, address all match becomes the item. When no line
 * matches, the object is reported as not existing.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Diagnostics;
using System.IO;
using global::Common;
using global::Common.Target;
using Oval5.Items;
using pelsaTro.Common;

namespace Oval5
{
    public class inetlisteningservers_object : oval_objectType
    {
        /// <summary>
        /// Compared verbatim with the first netstat column of each row.
        /// </summary>
        public string protocol { get; set; }
        /// <summary>
        /// When null, any local address matches; otherwise it must equal the address part of the
        /// local column exactly.
        /// </summary>
        public string local_address { get; set; }
        /// <summary>
        /// Always compared, so a value of 0 matches only rows whose local port is "*", which
        /// SplitFullAddress turns into 0.
        /// </summary>
        public int local_port { get; set; }

        private bool SplitFullAddress(string full_address, ref string address, ref int port) {
            int i;
            i = full_address.LastIndexOf(':');
            if (i < 1 || i == full_address.Length - 1)
                return false;

            string s0;
            string s1;
            s0 = full_address.Substring(0, i);
            s1 = full_address.Substring(i + 1);

            if (s1 == "*") {
                address = s0;
                port = 0;
                return true;
            }

            try {
                port = Convert.ToInt32(s1);
            }
            catch (Exception e) {
                Log.writeline(1, 1, e.ToString());
                return false;
            }

            // The address is assigned only after the port parses, so a failed call leaves it as it
            // was passed in.
            address = s0;
            return true;
        }

        /// <summary>
        /// Parses a value such as "1234/sshd" into pid 1234 and program "sshd". Anything that is
        /// not exactly two slash-separated parts returns false, including "-" or a program name
        /// that itself contains '/'.
        /// </summary>
        private bool SplitPidProgramName(string combined_name, ref int pid, ref string program_name) {
            string[] strs = combined_name.Split('/');
            if (strs.Length != 2)
                return false;

            try {
                pid = Convert.ToInt32(strs[0]);
            }
            catch (Exception e) {
                Log.writeline(1, 1, e.ToString());
                return false;
            }
                
            program_name = strs[1];
            return true;
        }

        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag flag;
            string cmd;
            flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            string retmsg = null;
            uint r;
            char[] cSplit = new char[] { ' ' };
            UnixTarget NXT;
            StringReader nsr;
            string line;
            string[] strstat = null;
            string la = null;
            int lp = 0;
            string fa = null;
            int fp = 0;
            int user_id = 0;
            int pid = 0;
            string program_name = null;
            int item_id;
            inetlisteningserver_item item;
            
            try
            {
                // Sudo and netstat failures below return with this result and the NOT_COLLECTED
                // flag.
                dr.result = OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;

                NXT = (UnixTarget)t;

                if (!NXT.SSH_Session.CheckForSUDO())
                {
                    Log.Logger.TraceEvent(TraceEventType.Error, 0, "inetlisteningservers_object{0}: SUDO Access not available.", NXT.IP);
                    return flag;
                }

                // Flags: TCP, UDP, raw, listening sockets only, numeric addresses, plus the
                // extended (user, inode) and PID/program columns.
                cmd = "netstat -tuwlnpe\n";
                r = NXT.SSH_Session.DoCommand(cmd, 0x21, out retmsg);
                if (r != 0)
                {
                    Log.Logger.TraceEvent(TraceEventType.Error, 0, "inetlisteningservers_object{0}: netstat failed.", NXT.IP);
                    return flag;
                }

                nsr = new StringReader(retmsg);
                while ((line = nsr.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0)
                        continue;

                    // Skips header lines; "tcp6" and "udp6" rows also pass this prefix test.
                    if ((!line.StartsWith("tcp")) && (!line.StartsWith("udp")))
                        continue;

                    strstat = line.Split(cSplit, StringSplitOptions.RemoveEmptyEntries);
                    // UDP rows have no State column, so the user is read by counting from the end
                    // (Length - 3) and PID/program is always the last field; eight fields is the
                    // shortest usable row.
                    if (strstat.Length < 8)
                        continue;

                    la = null;
                    if (!SplitFullAddress(strstat[3], ref la, ref lp))
                        continue;

                    if (protocol != strstat[0])
                        continue;

                    if (this.local_port != lp)
                        continue;

                    if (this.local_address != null)
                        if (this.local_address != la)
                            continue;

                    fa = null;
                    fp = 0;
                    if (!SplitFullAddress(strstat[4], ref fa, ref fp))
                        continue;

                    user_id = 0;
                    try {
                        user_id = Convert.ToInt32(strstat[strstat.Length - 3]);
                    }
                    catch(Exception e)
                    {
                        Log.Logger.TraceEvent(TraceEventType.Warning, 0, "inetlisteningservers_object{0}: Cannot parse user_id: {1}", NXT.IP, e.ToString());
                        continue;
                    }

                    if (!SplitPidProgramName(strstat[strstat.Length - 1], ref pid, ref program_name))
                        continue;

                    // Stops at the first matching row, leaving line non-null; later matching
                    // sockets are not collected.
                    break;
                } //End of while

                // line is null only when the reader ran out without a match, so the test evaluates
                // true and the object is flagged as not existing.
                if (line == null) {
                    dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                    return OvalEnum.Flag.DOES_NOT_EXIST_FLAG;
                }

                item_id = t.GetNextItemId();
                item = new inetlisteningserver_item(item_id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.NOT_COLLECTED_STATUS);
                item.protocol = new EntityItemStringType(strstat[0]);
                item.local_address = new EntityItemIPAddressStringType(la);
                item.local_full_address = new EntityItemStringType(strstat[3]);
                // Equal to lp here, since the filter above required it.
                item.local_port = new EntityItemIntType(this.local_port);
                item.foreign_address = new EntityItemIPAddressStringType(fa);
                item.foreign_full_address = new EntityItemStringType(strstat[4]);
                item.foreign_port = new EntityItemIntType(fp);
                item.user_id = new EntityItemIntType(user_id);
                item.pid = new EntityItemIntType(pid);
                item.program_name = new EntityItemStringType(program_name);
                item.Status = OvalEnum.SCStatus.EXISTS_STATUS;                
                CollectedItems.Add(item_id.ToString(), item);
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                flag = OvalEnum.Flag.COMPLETE_FLAG;
            }
            catch (Exception e)
            {
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                flag = OvalEnum.Flag.ERROR_FLAG;
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "inetlisteningservers_object{0}: {1}", t.IP, e.ToString());
            }

            return flag;
        }
    } //inetlisteningservers_object class
}
