/*
 * Collects one partition entry for a given mount point on a Unix target over SSH. DoCollect first
 * runs df -k on the quoted mount point and builds the item from the matching row. It then reads
 * /etc/fstab to add the UUID, file system type and mount options. The df stage decides existence:
 * with no matching row nothing is collected, while a failed or non-matching fstab read still
 * records the df data.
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
    public class partition_object : oval_objectType
    {
        private string m_mount_point;
        public string mount_point {
            get { return this.m_mount_point; }
            set { this.m_mount_point = value; }
        }

        /// <summary>
        /// Wraps the value in single quotes so the shell receives it as one literal word. Each
        /// embedded quote becomes '\'' (close quote, escaped quote, reopen), so a'b becomes
        /// 'a'\''b'. Null gives an empty string, leaving a bare "df -k" that lists every file
        /// system.
        /// </summary>
        private static string QuoteForShell(string value) {
            if (value == null)
                return "";
            return "'" + value.Replace("'", "'\\''") + "'";
        }

        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag flag;
            string cmd;
            flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            string retmsg = null;
            uint r;
            // Both spaces and tabs separate fields, as fstab may use either.
            char[] cSplit = new char[] { ' ', '\t' };
            UnixTarget NXT;
            partition_item item;
            int item_id = 0;
            StringReader nsr;
            string line;
            string[] strstat;
            string[] strfstab;

            try {
                dr.result = OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;

                NXT = (UnixTarget)t;
                item = null;

                // Returns NOT_COLLECTED with the result still NOT_EVALUATED.
                if (!NXT.SSH_Session.CheckForSUDO()) {
                    Log.Logger.TraceEvent(TraceEventType.Error, 0, "partition_object{0}: SUDO Access not available.", NXT.IP);
                    return flag;
                }

                cmd = "df -k " + QuoteForShell(this.mount_point);
                r = NXT.SSH_Session.DoCommand(cmd, 0x21, out retmsg);
                if (r != 0) {
                    Log.Logger.TraceEvent(TraceEventType.Error, 0, "partition_object{0}: df -k failed.", NXT.IP);
                    return flag;
                }

                nsr = new StringReader(retmsg);
                while ((line = nsr.ReadLine()) != null) {
                    line = line.Trim();
                    if (line.Length == 0)
                        continue;

                    strstat = line.Split(cSplit, StringSplitOptions.RemoveEmptyEntries);
                    // df -k rows give device, 1K-blocks, used, available, use% and mount point;
                    // shorter lines are skipped, and the mount point must match exactly.
                    if (strstat.Length < 6)
                        continue;

                    if (strstat[5] != this.mount_point)
                        continue;

		    item_id = NXT.GetNextItemId();
                    item = new partition_item(item_id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.NOT_COLLECTED_STATUS);
                    item.mount_point = new EntityItemStringType(strstat[5]);
                    item.device = new EntityItemStringType(strstat[0]);
                    // Sizes are stored as the raw df text, which is in kilobytes because of -k.
                    item.total_space = new EntityItemIntType { Value = strstat[1] };
                    item.space_used = new EntityItemIntType { Value = strstat[2] };
                    item.space_left = new EntityItemIntType { Value = strstat[3] };                    
                    item.Status = OvalEnum.SCStatus.EXISTS_STATUS;
                    // Only the first matching row is used.
                    break;
                }

                // No df row matched, so nothing is added and the flag stays NOT_COLLECTED.
                if (item == null) {
                    return flag;
                }

                cmd = "cat /etc/fstab";
                retmsg = null;

                r = NXT.SSH_Session.DoCommand(cmd, 0x21, out retmsg);
                // On failure the df-based item is still recorded and reported complete, just
                // without fstab details.
                if (r != 0) {
                    Log.Logger.TraceEvent(TraceEventType.Warning, 0, "partition_object{0}: Cannot cat /etc/fstab.", NXT.IP);
                    CollectedItems.Add(item_id.ToString(), item);
                    dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                    return OvalEnum.Flag.COMPLETE_FLAG;
                }

                nsr = new StringReader(retmsg);
                while ((line = nsr.ReadLine()) != null) {
                    line = line.Trim();
                    if (line.Length == 0)
                        continue;

                    if (line.StartsWith("#"))
                        continue;

                    strfstab = line.Split(cSplit, StringSplitOptions.RemoveEmptyEntries);
                    // fstab fields used are spec, mount point, type and options; lines with fewer
                    // than four fields are ignored.
                    if (strfstab.Length < 4)
                        continue;

                    if (strfstab[1] != this.mount_point)
                        continue;

                    // Only "UUID=" specs set uuid, keeping the text after the five-character
                    // prefix; other device specs leave it unset.
                    if (strfstab[0].StartsWith("UUID=")) {
                        item.uuid = new EntityItemStringType(strfstab[0].Substring(5));
                    }
                    item.fs_type = new EntityItemFileSystemTypeType(strfstab[2]);
                    // Comma-separated options such as "defaults,noatime" become one entry each.
                    foreach (string opt in strfstab[3].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                        item.mount_options.Add (new EntityItemStringType (opt));
                    break;
                }
		// Reached whether or not fstab had a matching line, so fs_type and the options may be
		// absent.
		CollectedItems.Add(item_id.ToString(), item);
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                flag = OvalEnum.Flag.COMPLETE_FLAG;
            }
            catch (Exception e) {
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                flag = OvalEnum.Flag.ERROR_FLAG;
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "partition_object{0}: {1}", t.IP, e.ToString());
            }

            return flag;
        }
    } //partition_object class
}
