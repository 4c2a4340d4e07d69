/*
 * Collects one DNS record for the object's domain name by running dig over the target's SSH
 * session and turning the first usable answer line into a dnscache_item. DoCollect returns at once
 * when CollectedItems already holds items, so collection runs once per object. Otherwise it builds
 * a shell command with the domain name quoted as a single word, runs it, and parses the reply. A
 * successful run stores exactly one item under a fresh item id, either a found record or one
 * marked DOES_NOT_EXIST.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Security.Principal;

using Oval5;
using Oval5.Items;
using global::Common.Target;


namespace Oval5
{
    public class dnscache_object: oval_objectType
    {
        [XmlElement("domain_name", typeof(EntityObjectStringType))]
        public EntityObjectStringType domain_name
        {
            get;
            set;
        }

        /// <summary>
        /// Wraps the value in single quotes for a POSIX shell and closes and reopens the quote
        /// around each embedded quote, so O'Neil becomes 'O'\''Neil'. A null value becomes an empty
        /// quoted argument.
        /// </summary>
        private static string QuoteShellArgument(string value)
        {
            if (value == null)
            {
                return "''";
            }
            return "'" + value.Replace("'", "'\\''") + "'";
        }

        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {            
            OvalEnum.Flag flag = OvalEnum.Flag.NOT_COLLECTED_FLAG; 
       
            // The cast throws InvalidCastException for any other target type, and because it sits
            // before the try, that exception leaves DoCollect.
            UnixTarget unixTarget = (UnixTarget)t;

            //Things already part of CollectedItems are ready for checking
            if (this.CollectedItems.Count > 0)
            {
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                return OvalEnum.Flag.COMPLETE_FLAG;
            }

            //dnscache_object requires a domain_name entity to collect information
            if (this.domain_name == null)
            {
                pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "dnscache_object({0}): {1} is null.", unixTarget.IP, "domain_name");
                return flag;
            }

            try
            {
                string command = @"dig " + QuoteShellArgument(this.domain_name.text) + " A +norecurse | awk 'BEGIN { in_answer = 0; } in_answer != 0 && NF > 2 { print $1 \" \" $2 \" \" $NF; in_answer = 0; } /ANSWER SECTION:/ { in_answer = 1; }'";
                    
                string response = null;

                char[] splitChars = new char[] { ' ' };

                // A non-zero return code ends collection with NOT_COLLECTED_FLAG and stores no
                // item.
                uint rc = unixTarget.SSH_Session.DoCommand(command, unixTarget.SSH_Session.CommandMode, out response);

                if (rc != 0)
                {
                    pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, @"dnscache_object({0}): Cannot execute dig.", unixTarget.IP);
                    return flag;
                }

                dnscache_item item = null;
                // The id is taken before parsing so the same id serves whether or not a record is
                // found.
                int item_id = unixTarget.GetNextItemId(); 
                StringReader sr = new StringReader(response);
                while (true)
                {
                    string line_in = sr.ReadLine();
                    if (line_in == null)
                    {
                        break;
                    }
                    line_in = line_in.Trim();
                    if (line_in.Length == 0)
                    {
                        continue;
                    }

                    string[] line_args = line_in.Split(splitChars);
                    // Only lines that split into exactly three space-separated fields are
                    // considered, and the rest are skipped.
                    if (line_args.Length == 3)
                    {
                        item = new dnscache_item(item_id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
                        item.domain_name = new EntityItemStringType(line_args[0]);

                        try
                        {
                            // If the TTL is not an int or overflows Int32, this line's item is
                            // discarded and the loop moves on to the next line.
                            int ttl = Convert.ToInt32(line_args[1]);
                            item.ttl = new EntityItemIntType(ttl);
                        }
                        catch (Exception e)
                        {
                            pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0, @"dnscache_object({0}): {1}", unixTarget.IP, e.ToString());
                            item = null;
                            continue;
                        }
                        // The address field may hold only hex digits, dots and colons, which
                        // admits IPv4 and IPv6 text. Any other character discards the item.
                        for (int i = 0; i < line_args[2].Length; i++)
                        {
                            char c = line_args[2][i];
                            if (Char.IsDigit(c) || (c >= 'A' && c <= 'F') || (c >= 'a' && c <= 'f') || c == '.' || c == ':')
                            {
                                continue;
                            }
                            pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0, @"dnscache_object({0}): Cannot parse IP address: {1}", unixTarget.IP, line_args[2]);
                            item = null;
                            break;
                        }
                        if (item != null)
                        {
                            item.ip_address = new EntityItemIPAddressStringType(line_args[2]);
                            // The first accepted line ends the loop, and later lines are ignored.
                            break;
                        }
                    }
                }

                // If no line was usable, the result is an item with DOES_NOT_EXIST_STATUS and no
                // entities set, and the object still reports TRUE_RESULT.
                if (item == null)
                {
                    item = new dnscache_item(item_id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
                }

                this.CollectedItems.Add(item_id.ToString(), item);
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                flag = OvalEnum.Flag.COMPLETE_FLAG;
            }
            catch (Exception e)
            {
                // Any exception thrown inside the try ends here with ERROR_RESULT and ERROR_FLAG.
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                flag = OvalEnum.Flag.ERROR_FLAG;
                pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, @"dnscache_object({0}): {1}", unixTarget.IP, e.ToString());
            }
            return flag;
        }
    }
}
