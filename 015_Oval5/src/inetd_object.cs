/*
 * Collects inetd service entries from a Unix target by running cat /etc/inetd.conf over the
 * target's SSH session and turning each matching line into an inetd_item. DoCollect needs both
 * protocol and service_name. It filters lines by checking the service column and the protocol
 * column against them, each with that entity's own operation, and stores the items in
 * CollectedItems keyed by item id. CollectedItems also works as a once-only guard: a later call on
 * the same object returns COMPLETE without contacting the target.
 */
namespace Oval5
{
    using System.Xml.Serialization;
    using Oval5;
    using System.Xml;
    using pelsaTroTrace = pelsaTro.Common.Log;
    using global::Common;
    using global::Common.Target;
    using System.Diagnostics;
    using System;
    using System.IO;

    public class inetd_object : oval_objectType
    {
        [System.Xml.Serialization.XmlElementAttribute("protocol", typeof(Oval5.EntityObjectStringType))]
        public Oval5.EntityObjectStringType protocol
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("service_name", typeof(Oval5.EntityObjectStringType))]
        public Oval5.EntityObjectStringType service_name
        {
            get;
            set;
        }

        /// <summary>
        /// Returns NOT_COLLECTED when an entity is missing or the command fails. It returns
        /// COMPLETE once the file has been read, even with zero matches, and ERROR after any
        /// exception. Only the COMPLETE and ERROR paths set dr.result.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            // The cast sits outside the try, so a target that is not a UnixTarget throws to the
            // caller instead of producing ERROR_FLAG.
            UnixTarget target = (UnixTarget)t;

            // only do it once
            if (this.CollectedItems.Count > 0)
            {
                // The check only short-circuits after a read that added items. A first read with
                // no matching lines leaves CollectedItems empty, so the file is read again on the
                // next call.
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                return OvalEnum.Flag.COMPLETE_FLAG;
            }

            //check that we have the necessary child elements
            if (this.protocol == null)
            {
                pelsaTroTrace.Logger.TraceEvent(TraceEventType.Error, 0, "inetd_object({0}): protocol is null.", target.IP);
                // Neither null check sets dr.result, so it keeps whatever value it had before this
                // call.
                return flag;
            }

            if (this.service_name == null)
            {
                pelsaTroTrace.Logger.TraceEvent(TraceEventType.Error, 0, "inetd_object({0}): service_name is null.", target.IP);
                return flag;
            }

            try
            {
                string command = @"cat /etc/inetd.conf";
                string commandReturn = null;
                uint returnValue;
                // Both tabs and spaces separate columns. Together with RemoveEmptyEntries below, a
                // run of mixed whitespace counts as a single separator.
                char[] values = new char[] { '\t', ' ' };

                //do the command
                returnValue = target.SSH_Session.DoCommand(command, target.SSH_Session.CommandMode, out commandReturn);
                // Any non-zero exit status, such as cat failing to open the file, ends collection
                // with NOT_COLLECTED and no items.
                if (returnValue != 0)
                {
                    pelsaTroTrace.Logger.TraceEvent(TraceEventType.Error, 0, "inetd_object({0}): Cannot cat /etc/inetd.conf.", target.IP);
                    return flag;
                }

                //read the output line by line
                StringReader reader = new StringReader(commandReturn);
                string strLine, strValue;
                string[] fields;
                OvalEnum.ResultEnumeration rt;
                int itemID;
                inetd_item item;
                
                while ((strLine = reader.ReadLine()) != null)
                {
                    // Trimming first lets indented comment lines be caught by the # check below.
                    strLine = strLine.Trim();
                    if (strLine.Length == 0) // skip empty lines.
                        continue;
                    if (strLine.StartsWith("#")) // Skip comments
                        continue;

                    fields = strLine.Split(values, StringSplitOptions.RemoveEmptyEntries);
                    // Lines with fewer than six columns cannot fill every required entity and are
                    // skipped silently.
                    if (fields.Length < 6)
                        continue;

                    // Column 0 is matched as the service name and column 2 as the protocol. Any
                    // result other than TRUE, including an error result, just skips the line.
                    rt = oval_testType.StringValueCompare(fields[0], this.service_name.text, this.service_name._operation);
                    if (rt != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        continue;

                    rt = oval_testType.StringValueCompare(fields[2], this.protocol.text, this.protocol._operation);
                    if (rt != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        continue;
               
                    //create the new item
                    itemID = target.GetNextItemId();
                    item = new inetd_item(itemID, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
                    // Example: "ftp stream tcp nowait root /usr/sbin/tcpd in.ftpd -l -a" gives
                    // service_name ftp, endpoint_type stream, protocol tcp, wait_status nowait,
                    // exec_as_user root and server_program /usr/sbin/tcpd.
                    item.service_name = new Oval5.Items.EntityItemStringType(fields[0]); 
                    item.endpoint_type = new Oval5.Items.EntityItemEndpointType(fields[1]);
                    item.protocol = new Oval5.Items.EntityItemStringType(fields[2]); 
                    item.wait_status = new Oval5.Items.EntityItemWaitStatusType(fields[3]); 
                    item.exec_as_user = new Oval5.Items.EntityItemStringType(fields[4]); 
                    item.server_program = new Oval5.Items.EntityItemStringType(fields[5]);
                    // Columns from the seventh onward are rejoined with single spaces, so in.ftpd,
                    // -l and -a become "in.ftpd -l -a". Tabs or repeated spaces between the
                    // original arguments are not kept.
                    if( fields.Length > 6 ) 
                    {
                        strValue = "";
                        for (int i = 6; i < fields.Length; i++)
                        {
                            if (i > 6)
                                strValue += " ";
                            strValue += fields[i];                                
                        }
                        item.server_arguments = new Oval5.Items.EntityItemStringType(strValue);
                    }

                    //store the collected item
                    this.CollectedItems.Add(itemID.ToString(), item);
                }

                //finished
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                flag = OvalEnum.Flag.COMPLETE_FLAG;
            }
            catch (Exception ex)
            {
                // Items added before the exception stay in CollectedItems, so a later call takes
                // the once-only path and returns COMPLETE.
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                flag = OvalEnum.Flag.ERROR_FLAG;
                pelsaTroTrace.Logger.TraceEvent(TraceEventType.Error, 0, "inetd_object({0}): {1}", t.IP, ex.ToString());
            }

            return flag;
        }
    }
}
